/*
 * Reads and writes model properties by name as strings, and makes deep copies of objects through
 * reflection. GetModelValue and SetModelValue let the helpers move data between request parameters
 * or table cells and models by means of tables of property names. Copy walks an object's public
 * fields and writable properties recursively.
 */
using System;
using System.Reflection;

namespace OralSystem.Helpers
{
    public static class ReflectHelper
    {
        /// <summary>
        /// There are three kinds of result: the value formatted by Convert.ToString, an empty
        /// string when the property holds null, and null when the property doesn't exist or reading
        /// it throws. For example, a double of 12.5 gives "12.5".
        /// </summary>
        public static string GetModelValue(string propertyName, object obj)
        {
            try
            {
                Type type = obj.GetType();

                var value = type.GetProperty(propertyName).GetValue(obj, null);

                if (value != null)
                {
                    return Convert.ToString(value);
                }
                else
                {
                    return string.Empty;
                }
            }
            catch
            {
                return null;
            }
        }

        //propertyName 属性名称
        //value 属性值
        //obj 对象

        public static bool SetModelValue(string propertyName, string value, object obj)
        {
            // True is returned only after the converted value is stored. A missing property, a
            // failed conversion or a failing setter is logged and gives false, never an exception.
            try
            {
                Type type = obj.GetType();

                PropertyInfo property = type.GetProperty(propertyName);
                Type PopType = property.PropertyType;
                if (PopType != null)
                {
                    // Only int and double turn an empty or null value into 0. For other types the
                    // value goes to Convert.ChangeType unchanged, so an empty value for a DateTime
                    // property fails and returns false.
                    if (string.IsNullOrEmpty(value))
                    {
                        if (PopType == typeof(int) || PopType == typeof(double))
                        {
                            value = "0";
                        }
                    }
                    // Conversion uses the current culture and needs an exact fit, so "3.5" for an
                    // int property throws.
                    var temp = Convert.ChangeType(value, PopType);
                    property.SetValue(obj, temp, null);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("设置数据属性值出错", ex);
                return false;
            }
        }

        //深拷贝
        public static object Copy(this object obj)
        {
            // The object's type needs a public parameterless constructor. Only public members and a
            // list's items are copied, and read-only properties and indexers are skipped. An error
            // is logged, and the copy is returned as filled so far, or null if it was never created.
            object copy = null;
            try
            {

                if (obj == null)
                {
                    return null;
                }
                Type classFrom = obj.GetType();
                if (classFrom.IsValueType)
                {
                    // A value type comes back as the same boxed object.
                    copy = obj;
                }
                else
                {
                    copy = Activator.CreateInstance(classFrom);

                    //1.深拷贝成员变量
                    //1.获取成员变量集合
                    MemberInfo[] members = obj.GetType().GetMembers();
                    foreach (var member in members)
                    {
                        if (member.MemberType == MemberTypes.Field)
                        {
                            FieldInfo field = member as FieldInfo;
                            //2.获取成员变量的值
                            var value = field.GetValue(obj);

                            // ICloneable values, such as strings, use their own Clone. Anything
                            // else, including null, recurses into Copy, which returns null for
                            // null.
                            if (value is ICloneable)
                            {
                                field.SetValue(copy, (value as ICloneable).Clone());
                            }
                            else
                            {
                                field.SetValue(copy, value.Copy());
                            }
                        }

                        else if (member.MemberType == MemberTypes.Property)
                        {
                            PropertyInfo property = member as PropertyInfo;
                            //3.排除不可写属性
                            var setMethod = property.GetSetMethod(false);
                            if (setMethod == null || property.GetIndexParameters().Length > 0)
                            {
                                continue;
                            }
                            //2.获取成员变量的值
                            var value = property.GetValue(obj, null);

                            if (value is ICloneable)
                            {
                                property.SetValue(copy, (value as ICloneable).Clone(), null);
                            }
                            else
                            {
                                property.SetValue(copy, value.Copy(), null);
                            }
                        }
                    }
                    // List items are added after the members, through IList.Add on the new
                    // instance.
                    if (obj is System.Collections.IList)
                    {
                        foreach (var item in (System.Collections.IList)obj)
                        {
                            ((System.Collections.IList)copy).Add(item is ICloneable ? (item as ICloneable).Clone() : item.Copy());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("深拷贝出错", ex);
            }
            return copy;
        }
    }
}
