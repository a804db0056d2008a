/*
 * Caches the object's RectTransform in Awake unless one was already assigned.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class ScrollRectItem : MonoBehaviour
{
    public RectTransform rectTransform;

    void Awake()
    {
        if (rectTransform == null)
        {
            rectTransform = this.GetComponent<RectTransform>();
        }
    }
}
