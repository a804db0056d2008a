/*
 * One lazily created instance maps names to manager objects. AddManager overwrites any earlier
 * entry under the same name, and GetManager returns that entry cast to T.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the game's managers by name.
/// </summary>
public class AppFacade
{
    private static AppFacade instance;
    private Dictionary<string, object> managers = new Dictionary<string, object>();

    public static AppFacade Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AppFacade();
            }
            return instance;
        }
    }

    public void AddManager(string name, object manager)
    {
        managers[name] = manager;
    }

    public T GetManager<T>(string name) where T : class
    {
        object manager;
        managers.TryGetValue(name, out manager);
        // A missing name and an object of another type both give null.
        return manager as T;
    }
}
