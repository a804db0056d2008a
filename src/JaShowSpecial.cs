/*
 * Shows or hides each listed object once at start, depending on whether the current language is
 * Japanese and whether the entry is marked for Japanese.
 */
using UnityEngine;
using System.Collections.Generic;
using Localization;

public class JaShowSpecial : MonoBehaviour
{
    public List<GameObj> m_List = new List<GameObj>() { new GameObj() };
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < m_List.Count; ++i)
        {
            GameObj gameObj = m_List[i];
            GameObject go = gameObj.m_go;
            // Entries with no object assigned are skipped.
            if (go == null)
            {
                continue;
            }

            bool isJapan = gameObj.m_isJapan;

            string lan = LTLocalization.GetLanguage();
            // The language is compared with lowercase "ja". Marked entries show only for Japanese,
            // and unmarked entries show for every other language.
            if (string.Equals(lan, "JA".ToLower()))
            {
                go.SetActive(isJapan);
            }
            else
            {
                go.SetActive(!isJapan);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    [System.Serializable]
    public class GameObj
    {
        public GameObject m_go;
        public bool m_isJapan;
    }

}
