/*
 * Reads remote configuration values from PluginManager by name, either as raw strings or parsed
 * into an int array.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public static class PluginManagerUtil
{
    /// <summary>
    /// Splits on ';', trims, and skips empty or non-numeric parts, so " 4; 7;x;;9" gives [4, 7, 9].
    /// It returns null when the parameter is null or empty, but an empty array when nothing parses.
    /// </summary>
    public static int[] GetRemoteParamIntArray(string remoteParamName)
    {
        string param = PluginManagerUtil.GetRemoteParameter(remoteParamName);

        if(!string.IsNullOrEmpty(param))
        {
            string[] paramArray = param.Trim().Split(';');
            List<int> paramIntList = new List<int>();
            int val;
            for(int i = 0; i < paramArray.Length; i++)
            {
                if(!string.IsNullOrEmpty(paramArray[i]) && int.TryParse(paramArray[i].Trim(), out val))
                {
                    paramIntList.Add(val);
                }
            }

            return paramIntList.ToArray();
        }
        
        return null;
    }


    public static string GetRemoteParameter(RemoteParamName remoteParameterName)
    {
        return GetRemoteParameter(remoteParameterName.ToString());
    }
    
    public static string GetRemoteParameter(string remoteParameterName)
    {
        return PluginManager.GetRemoteParameter(remoteParameterName);
    }
}
