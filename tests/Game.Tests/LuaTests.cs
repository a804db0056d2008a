/*
 * Checks how game components and Unity types look from Lua through the test base's Lua helper.
 * Fields and methods of an AdTimesContent are set and called from a script, and the result is then
 * checked on the Unity objects. Errors from bad calls come back as pcall messages. An enum is
 * exposed with its members and IntToEnum, and a DropDownHelper fills its dropdown with a different
 * fish list for each value.
 */
using System.Linq;
using UIHelper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LuaTests : GameTest
{
    [Fact]
    public void AdTimesContentIsDrivenFromLua()
    {
        GameObject template = New("marker");
        template.AddComponent<Image>();
        AdTimesContent content = New().AddComponent<AdTimesContent>();
        content.m_Pre = template;
        Frames();
        // The component reaches the script as its vararg, and the script returns six values; the
        // sixth is tostring, checked apart because its text holds more than the type name.
        object[] r = Lua(@"local c = ...
            c.m_Num = 4
            c.m_Color = { r = 1, g = 0, b = 0, a = 1 }
            c:SetProgress(1)
            local color = c.m_Color
            return c.m_Num, color.r, color.g, c == c, c.m_Pre == c, tostring(c)", content);
        // Lua numbers arrive as doubles, so 4 is compared as 4.0; c == c is true, while comparing
        // the component with its template is false.
        Assert.Equal(new object[] { 4.0, 1.0, 0.0, true, false }, r.Take(5));
        Assert.Contains("UIHelper.AdTimesContent", (string)r[5]);
        Frames();
        // After a frame, child 2 carries the red set from Lua while child 3 keeps white.
        Assert.Equal(new Color(1f, 0f, 0f), content.transform.GetChild(2).GetComponent<Image>().color);
        Assert.Equal(Color.white, content.transform.GetChild(3).GetComponent<Image>().color);
        // Each failing call is wrapped in pcall so its error text is returned rather than thrown:
        // an instance field read through the type, SetProgress with no argument, and SetProgress
        // with a string.
        r = Lua(@"local c = ...
            local ok1, e1 = pcall(function() return UIHelper.AdTimesContent.m_Num end)
            local ok2, e2 = pcall(c.SetProgress, c)
            local ok3, e3 = pcall(c.SetProgress, c, 'x')
            return ok1, e1, ok2, e2, ok3, e3", content);
        Assert.Equal(false, r[0]);
        Assert.Contains("attempt to index m_Num on a nil value", (string)r[1]);
        Assert.Equal(false, r[2]);
        Assert.Contains("no overload for method takes '1' arguments", (string)r[3]);
        Assert.Equal(false, r[4]);
        Assert.Contains("number expected, got string", (string)r[5]);
    }

    [Fact]
    public void AnimationBlendModeIsAnEnumInLua()
    {
        object[] r = Lua(@"local mode = UnityEngine.AnimationBlendMode
            return mode.Blend, mode.Additive, mode.IntToEnum(1) == mode.Additive, mode.Blend == mode.Additive");
        Assert.Equal(new object[] { AnimationBlendMode.Blend, AnimationBlendMode.Additive, true, false }, r);
    }

    [Fact]
    public void DropDownListsTheFishOfItsGround()
    {
        GameObject go = New();
        DropDownHelper helper = go.AddComponent<DropDownHelper>();
        helper.m_Dropdown = go.AddComponent<Dropdown>();
        helper.m_value = 1;
        Frames();
        // Value 1 gives two fish and Change(2) swaps in three.
        Assert.Equal(new[] { "Salmon", "Trout" }, helper.m_Dropdown.options.Select(o => o.text));
        helper.Change(2);
        Assert.Equal(new[] { "Tuna", "Marlin", "Swordfish" }, helper.m_Dropdown.options.Select(o => o.text));
        // Changing to the value already held does not refill the list, so a cleared dropdown stays
        // empty.
        helper.m_Dropdown.ClearOptions();
        helper.Change(2);
        Assert.Empty(helper.m_Dropdown.options);
    }
}
