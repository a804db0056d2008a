using System;

/// <summary>
/// The cross-promotion service's answer.
/// </summary>
[Serializable]
public class jsoninfo
{
    public int notilistcnt;
}
