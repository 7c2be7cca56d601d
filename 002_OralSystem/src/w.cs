using System;
using System.Data;
using Newtonsoft.Json;
using System.Collections;
using System.Windows.Controls;
using System.Collections.Generic;

public class w
{

    //portray json string to dataTable
    public static DataTable 转dt(string strjon)
    {
        return JsonConvert.DeserializeObject(strjon, typeof(DataTable)) as DataTable;
    }
    //portray json string to HashTable
    public static Hashtable 转ht(string strjon)
    {
        return JsonConvert.DeserializeObject(strjon, typeof(Hashtable)) as Hashtable;
    }
    public static List<object[]> av = new List<object[]>();




    //initialize "wr" hashtag ; must reference when use "ws" function
    public static void a()
    {
        av = new List<object[]>();
    }
    //add parameter
    public static void ws(string s1, string s2)
    {
        av.Add(new object[] { s1.Trim(), s2 });
    }
    //populate the paramter added by "ws" function to Hashtable
    public static Hashtable wr()
    {
        Hashtable o = new Hashtable();
        if (av.Count > 0)
        {
            for (int u = 0; u < av.Count; u++)
            {
                o[(av[u][0]).ToString()] = av[u][1];
            }
            a();
            return o;
        }
        return null;
    }







    //combobox parameter update
    public static void 参数设置(ComboBox sl, string ss)
    {
        a();
        ws("Token", Token);
        ws("类别", ss);
        string s1 = so.设置参数.下拉(wr());
        Hashtable h1s = 转ht(s1);
        if (h1s["a"].ToString() == "1")
        {
            DataTable table = 转dt(h1s["b"].ToString());
            //auto select if there only contains one user
            if (table.Rows.Count == 1)
            {
                b.a(sl, table);
            }
            else
            {
                b.a(sl, table, "-请选择-");
            }
        }
    }

    public static string Token = "";

    public static string 门诊编号 = "1";
}
