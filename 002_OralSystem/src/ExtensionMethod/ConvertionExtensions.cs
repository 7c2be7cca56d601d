/*
 * Converts an IConvertible value to T through Convert.ChangeType, treating a Nullable<X> target as
 * X; a null input yields default(T) instead of throwing, since an extension method can be called
 * on null.
 */
using System;

namespace OralSystem.ExtensionMethod
{
    public static class ConvertionExtensions
    {
        public static T ConvertTo<T>(this IConvertible convertibleValue)
        {
            if (null == convertibleValue)
            {
                return default(T);
            }

            if (!typeof(T).IsGenericType)
            {
                return (T)Convert.ChangeType(convertibleValue, typeof(T));
            }
            else
            {
                Type genericTypeDefinition = typeof(T).GetGenericTypeDefinition();
                if (genericTypeDefinition == typeof(Nullable<>))
                {
                    // Converts to the underlying type, e.g. int for int?, and the boxed int then
                    // unboxes into int? through the cast.
                    return (T)Convert.ChangeType(convertibleValue, Nullable.GetUnderlyingType(typeof(T)));
                }
            }

            // Reached only when T is generic but not Nullable<>, such as List<int>.
            throw new InvalidCastException(string.Format("Invalid cast from type \"{0}\" to type \"{1}\".",
                convertibleValue.GetType().FullName, typeof(T).FullName));
        }
    }
}
