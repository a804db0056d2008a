/*
 * Registers wrap classes with a Lua state: two inside the UIHelper and UnityEngine modules, and
 * three in the outer module that BeginModule(null) opens and the last EndModule closes.
 */
using LuaInterface;

public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        L.BeginModule(null);
        L.BeginModule("UIHelper");
        UIHelper_AdTimesContentWrap.Register(L);
        L.EndModule();
        L.BeginModule("UnityEngine");
        UnityEngine_AnimationBlendModeWrap.Register(L);
        L.EndModule();
        MyIAPManagerWrap.Register(L);
        VelrovoBillingWrap.Register(L);
        UParticleSystemWrap.Register(L);
        L.EndModule();
    }
}
