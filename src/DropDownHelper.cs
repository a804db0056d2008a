using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using SlimFrameWork;

public class DropDownHelper : MonoBehaviour
{
    public int m_value;   //渔场类型
    public Dropdown m_Dropdown;

    // Start is called before the first frame update
    void Start()
    {
        Dropdown dropdown = m_Dropdown;

        dropdown.ClearOptions();//调用主要的方法

        // The first element must be a '|'-separated string. Each piece becomes one option, in
        // order.
        object[] dropdownDatas = Util.CallMethod("Global", "GetFishListInfoForDropDownHelper", m_value) as object[];
       
        string strDropDownDatas = dropdownDatas[0] as string;

        // Split keeps empty pieces, so an empty string or a trailing '|' gives blank options.
        string[] tmpStrs = strDropDownDatas.Split('|');

        List<string> list = new List<string>();
        for (int i = 0; i < tmpStrs.Length; i++)
        {
            list.Add(tmpStrs[i]);
        }

        //Add the new options and update visuals
        dropdown.AddOptions(list);//调用主要的方法
    }

   

    public void Change(int value)
    {
        // An unchanged type skips the rebuild, so the current options and selection stay as they
        // are.
        if (m_value == value)
            return;

        m_value = value;

        Dropdown dropdown = m_Dropdown;

        dropdown.ClearOptions();//调用主要的方法

        object[] dropdownDatas = Util.CallMethod("Global", "GetFishListInfoForDropDownHelper", value) as object[];

        string strDropDownDatas = dropdownDatas[0] as string;

        string[] tmpStrs = strDropDownDatas.Split('|');

        List<string> list = new List<string>();
        for(int i = 0; i < tmpStrs.Length; i++)
        {
            list.Add(tmpStrs[i]);
        }

        //Add the new options and update visuals
        dropdown.AddOptions(list);//调用主要的方法
    }

    // Update is called once per frame
    void Update()
    {

    }
}
