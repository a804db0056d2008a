// The host's part: creates the first scene's objects as the scene would, runs a few frames and
// prints what came out.
using System;
using UnityEngine;
using UnityEngine.UI;

new GameObject("GameManager").AddComponent<GameManager>();
GameObject fishList = new GameObject("FishList");
DropDownHelper helper = fishList.AddComponent<DropDownHelper>();
helper.m_Dropdown = fishList.AddComponent<Dropdown>();
helper.m_value = 2;
for (int i = 0; i < 3; i++)
{
    Host.Frame();
}
foreach (Dropdown.OptionData option in helper.m_Dropdown.options)
{
    Console.WriteLine(option.text);
}
