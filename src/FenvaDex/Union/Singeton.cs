/*
 * Lazy base for the LG services: a class declared as Foo : Singeton<Foo> gets a static Instance,
 * and the first get that finds none runs Foo's parameterless constructor.
 */
namespace FenvaDex.Union
{
    /// <summary>
    /// 单例基类：Instance 在第一次使用时创建，之后一直返回同一个对象。
    /// </summary>
    public class Singeton<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }
    }
}
