/*
 * Builds an Expression<Func<T, bool>> filter from a list of string conditions. Each array holds a
 * property name, a value, an operator (=, >, >=, <, <=) and a connector (and, or). The property's
 * ToString result is compared with the value as text, and the conditions are folded left to right
 * into one body. Any error is logged and gives null.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq.Expressions;

#endregion

namespace OralSystem.Helpers
{
    internal class LambdaHelper<T> where T : class, new()
    {
        /// <summary>
        /// 实体类的类型
        /// </summary>
        private Type TType;

        /// <summary>
        /// 构造函数
        /// </summary>
        public LambdaHelper()
        {
            TType = typeof(T);
        }

        /// <summary>
        /// 获取lambda表达式
        /// </summary>
        /// <returns>lambda表达式</returns>
        public Expression<Func<T, bool>> GetLambdaExpression(List<string[]> optionArrays)
        {
            try
            {
                Expression body = null;
                var parameterExpression = Expression.Parameter(TType, "p");
                // Each condition joins what came before. The first one's connector picks the seed:
                // true for and, false for or. For example, a single {"Name","A","=","and"} gives p
                // => True And (p.Name.ToString() == "A").
                foreach (var optionArray in optionArrays)
                {
                    Expression item = null;
                    Expression expression = Expression.Call(Expression.Property(parameterExpression, TType.GetProperty(optionArray[0])),
                                                            TType.GetMethod("ToString"));
                    var valueExpression = Expression.Constant(optionArray[1]);
                    // Strings have no ordering operators: the orderings compare CompareOrdinal with 0.
                    Expression order = Expression.Call(typeof(string).GetMethod("CompareOrdinal", new[] { typeof(string), typeof(string) }), expression, valueExpression);
                    Expression zero = Expression.Constant(0);

                    switch (optionArray[2])
                    {
                        case "=":
                            item = Expression.Equal(expression, valueExpression);
                            break;
                        // Ordering follows character codes, not numbers. "10" compared with "9"
                        // gives a negative result, so a > condition with value "9" is false for
                        // "10".
                        case ">":
                            item = Expression.GreaterThan(order, zero);
                            break;
                        case ">=":
                            item = Expression.GreaterThanOrEqual(order, zero);
                            break;
                        case "<":
                            item = Expression.LessThan(order, zero);
                            break;
                        case "<=":
                            item = Expression.LessThanOrEqual(order, zero);
                            break;
                    }

                    // An unrecognised connector drops the condition. An unrecognised operator
                    // leaves item null, which makes And or Or throw, so the method returns null.
                    switch (optionArray[3])
                    {
                        case "and":
                            body = body ?? Expression.Constant(true);
                            body = Expression.And(body, item);
                            break;
                        case "or":
                            body = body ?? Expression.Constant(false);
                            body = Expression.Or(body, item);
                            break;
                    }
                }
                // With an empty list, body is still null, so Expression.Lambda throws and the
                // result is null.
                return Expression.Lambda<Func<T, bool>>(body, parameterExpression);
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("构造lambda表达式出错", ex);
                return null;
            }
        }
    }
}
