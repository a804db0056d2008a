/*
 * Builds m_Num copies of a template at start and highlights the first few of them. SetProgress
 * turns a given count into the number of copies to highlight. Update recolors the copies only when
 * that number has changed since the last recolor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UIHelper
{
    public class AdTimesContent : MonoBehaviour
    {
        public int m_Num = 5;
        public GameObject m_Pre;

        public Color m_Color = Color.yellow;

        private int _progress;
        private int _org_progress;
        List<GameObject> list = new List<GameObject>();
        void Start()
        {
            // The template is hidden so only the copies show. The copies take its scale and
            // position and are parented here.
            m_Pre.SetActive(false);

            for (int i = 0; i < m_Num; ++i)
            {
                GameObject obj = UnityEngine.Object.Instantiate(m_Pre);
                obj.transform.SetParent(this.transform);
                obj.transform.localScale = m_Pre.transform.localScale;
                obj.transform.position = m_Pre.transform.position;
                obj.SetActive(true);

                list.Add(obj);

            }

        }

        public void SetProgress(int progress)
        {
            // Example: with m_Num 5, SetProgress(2) highlights the first 3 copies.
            progress = m_Num - progress;
            _progress = progress;
        }
        // Update is called once per frame
        void Update()
        {
            // Both values start at 0, so no recolor runs until SetProgress yields a nonzero count.
            // Unhighlighted copies take the template's Image color.
            if (_org_progress == _progress)
            {
                return;
            }

            _org_progress = _progress;

            for (int i = 0; i < list.Count; ++i)
            {
                Debug.LogError("i==================" + i);
                GameObject obj = list[i];
                Image image = obj.GetComponent<Image>();
                if (i < _progress)
                {
                    image.color = m_Color;
                }
                else
                {
                    image.color = m_Pre.GetComponent<Image>().color;
                }
            }
        }
    }
} //namespace
