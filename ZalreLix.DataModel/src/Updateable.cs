/*
 * Copies every public property value from one object to another by reflection, using typeof(T)
 * rather than the runtime type. A null source or target does nothing.
 */
namespace ZalreLix.DataModel
{
    public interface IUpdateable<T>
    {
        void Update(T other);
    }

    public static class Updateable
    {
        public static void Update<T>(T source, T target)
        {
            if (source == null || target == null)
            {
                return;
            }

            var srcProps = typeof(T).GetProperties();
            foreach (var srcProp in srcProps)
            {
                srcProp.SetValue(target, srcProp.GetValue(source, null), null);
            }
        }
    }
}
