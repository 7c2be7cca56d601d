/*
 * Converts strings or arbitrary objects to double, falling back to 0 for null, empty or
 * unparseable input.
 */
namespace OralSystem.Helpers
{
    public static class DoubleHelper
    {
        public static double ChangeStrToDouble(string str)
        {
            double ret = 0f;
            try
            {
                if (!string.IsNullOrEmpty(str))
                {
                    ret = System.Convert.ToDouble(str);
                }
            }
            catch (System.Exception ex)
            {
            }
            return ret;
        }

        public static double ChangeObjToDouble(this object obj)
        {
            if (obj != null)
            {
                // Any object is converted through its ToString, so a value such as an int or a
                // numeric string both work.
                return ChangeStrToDouble(obj.ToString());
            }

            return 0f;
        }
    }
}
