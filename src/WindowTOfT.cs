namespace BeldeVia
{
    // WindowT<T>: a WindowT whose static Instance field is typed (set by the subclass's NewbieCourseInit)
    public class WindowT<T> : WindowT where T : WindowT
    {
        public static new T Instance = null;
    }
}
