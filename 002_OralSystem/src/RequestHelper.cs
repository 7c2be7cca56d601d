/*
 * Holds shared static request state: the token and a single parameter list that callers clear,
 * fill and then convert into the hashtable they send. It also parses JSON replies into a DataTable
 * or a Hashtable.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

public class RequestHelper
{
    public static string Token = string.Empty;
    public static string HospitalNum = string.Empty;
    public static List<object[]> ParamList = new List<object[]>();
    private static Hashtable ParamHashtable = new Hashtable();
    

    public static void InitParamList()
    {
        ParamList.Clear();
    }

    /// <summary>
    /// The key is trimmed. A null key throws inside, which clears the whole list and is logged.
    /// </summary>
    public static void AddParamToList(string s1, string s2)
    {
        try
        {
            ParamList.Add(new object[] { s1.Trim(), s2 });
        }
        catch (Exception ex)
        {
            RequestHelper.InitParamList();
            LogHelper.CreateLog("客户端初始化请求参数出错", ex);
        }
    }

    /// <summary>
    /// Copies the pairs into one shared hashtable, with a later duplicate key overwriting an
    /// earlier one, then clears the list. The same hashtable instance comes back on every call and
    /// is refilled by the next call. An empty list gives null.
    /// </summary>
    public static Hashtable ChangeParamListToHashtable()
    {
        try
        {
            ParamHashtable.Clear();
            if (ParamList.Count > 0)
            {
                for (int i = 0; i < ParamList.Count; i++)
                {
                    ParamHashtable[ParamList[i][0].ToString()] = ParamList[i][1];
                }
                InitParamList();
                return ParamHashtable;
            }
            else
            {
                return null;
            }
        }
        catch (Exception ex)
        {
            LogHelper.CreateLog("客户端初始化请求参数出错", ex);
            InitParamList();
            return null;
        }
    }

    public static DataTable StringToDataTable(string strjon)
    {
        return JsonConvert.DeserializeObject(strjon, typeof(DataTable)) as DataTable;
    }

    public static Hashtable StringToHashtable(string strjon)
    {
        return JsonConvert.DeserializeObject(strjon, typeof(Hashtable)) as Hashtable;
    }
}
