/*
 * Swaps an Image's sprite to a Japanese variant when the language is Japanese, and back to the
 * sprite it started with when the language changes away. The language is checked every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class JaShowSpecialImage : MonoBehaviour
{
    /// <summary>
    /// 改变的sprite 比如日文的Sprite
    /// </summary>
    public Sprite jaSprite;
    private Sprite orgSprite;
    private Image image;
    private bool canSwap = false;

    private string lan = string.Empty;

    // Use this for initialization
    void Start()
    {
        image = transform.GetComponent<Image>();
        // Without an Image or a Japanese sprite, canSwap stays false and Update does nothing.
        if (image == null || jaSprite == null)
        {
            return;
        }
        orgSprite = image.sprite;
        canSwap = true;
        //确保语言库能获取到语言 语言库先加载
        lan = LTLocalization.GetLanguage();
        if (string.Equals(lan, "JA".ToLower()))
        {
            image.sprite = jaSprite;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!canSwap)
        {
            return;
        }

        // Only a change from the last seen language triggers a swap.
        if (string.Equals(LTLocalization.GetLanguage(), lan))
        {
            return;
        }

        lan = LTLocalization.GetLanguage();

        if (string.Equals(lan, "JA".ToLower()))
        {
            image.sprite = jaSprite;
        }
        else
        {
            if (orgSprite)
            {
                image.sprite = orgSprite;
            }
        }
    }
}
