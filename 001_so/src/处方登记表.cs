/*
 * Declares an empty class with no fields or methods.
 */
using System.Web;
using Newtonsoft.Json;
using System.Web.Script.Serialization;

namespace so
{
    public class 处方登记表
    {
    }
}
