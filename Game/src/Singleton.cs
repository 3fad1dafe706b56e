/// <summary>
/// Lazy singleton for plain classes: the instance is made on first use and its Init runs once.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T instance;

    public static T mInstance
    {
        get
        {
            if (instance == null)
            {
                // Stored before Init, so an Init that reaches mInstance gets this same object.
                instance = new T();
                (instance as Singleton<T>).Init();
            }
            return instance;
        }
    }

    public virtual void Init()
    {
    }
}
