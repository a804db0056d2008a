/// <summary>
/// 定义事件为 string类型
/// </summary>
public class EventBase
{
    /// <summary>
    /// 事件值
    /// </summary>
    public object eventValue;

    /// <summary>
    ///  事件Name
    /// </summary>
    public string sEventName;
    
    #region 构造函数

    /// <summary>
    /// 默认构造函数,需要实例化类,因为一个时间实例必定与一个服务绑定一起使用.
    /// 通过typeof(具体类型).FullName 实现
    /// </summary>
    public EventBase()
    {
        // Without an explicit name, each subclass is named by its own full type name.
        sEventName = this.GetType().FullName;
    }

    public EventBase(string eventName, object ev)
    {
        this.eventValue = ev;
        this.sEventName = eventName;
    }

    #endregion
}
