/*
 * Stores a string dictionary as one PlayerPrefs string under "playerData" and reads it back,
 * handing the result to a callback.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

public class PlayerPrefsExtend : BaseManage<PlayerPrefsExtend>
{
    private const string PlayerConfig = "playerData";
    public void GetValue(Action<Dictionary<string, string>> callBack)
    {
        Dictionary<string, string> playConfigKV = new Dictionary<string, string>();
        string savedConfig = PlayerPrefs.GetString(PlayerConfig, "");
        if (!string.IsNullOrEmpty(savedConfig))
        {
            // Entries are comma-separated "key#value" pairs, and empty pieces are skipped. A piece
            // without '#' throws, as does a repeated key on Add, and keys or values holding ',' or
            // '#' do not round-trip.
            string[] allKV = savedConfig.Split(',');
            for (int i = 0; i < allKV.Length; i++)
            {
                if (!string.IsNullOrEmpty(allKV[i]))
                {
                    string[] KV = allKV[i].Split('#');
                    playConfigKV.Add(KV[0], KV[1]);
                }
            }
        }
        // The callback gets an empty dictionary when nothing is saved.
        if (callBack != null)
        {
            callBack(playConfigKV);
        }
    }
    public void Save(Dictionary<string, string> dic)
    {
        //拼接字符组进行保存
        System.Text.StringBuilder config = new System.Text.StringBuilder();
        foreach (var kv in dic)
        {
            // Each pair is written with a leading comma, so {a:1, b:2} builds ",a#1,b#2"; the s
            // specifier has no effect on string arguments.
            config.Append(string.Format(",{0:s}#{1:s}", kv.Key, kv.Value));

        }
        //保存玩家配置
        if (!string.IsNullOrEmpty(config.ToString()))
        {
            // Dropping the first comma stores "a#1,b#2". An empty dictionary saves nothing and
            // leaves the previous value in place.
            config.Remove(0, 1);
            PlayerPrefs.SetString(PlayerConfig, config.ToString());
        }
    }
    IEnumerator Request_WWW(string getUrl, WWWForm wwForm, Action<string> callBack = null)
    {
        WWW www = new WWW(getUrl, wwForm);

        yield return www;
        // The callback gets the response text only when the request reports no error; otherwise it
        // is not called.
        if (string.IsNullOrEmpty(www.error))
        {


            //反馈数据
            if (callBack != null)
            {
                callBack.Invoke(www.text);
            }

        }
    }
}
