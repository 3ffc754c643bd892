/*
 * A static logger that wraps Unity's Debug output. Each line gets a running index, a type label
 * and an optional tag, lines can be filtered by tag, and lines can be held in memory and written
 * to files later. Every Log, LogWarning and LogError overload ends in BasicLog, which sends the
 * message down two independent paths. The main path is filtered by LogMode and numbered by one
 * shared counter. The standalone path records only tags registered through AddStandaloneCacheTag,
 * each with its own counter. Caching happens only after SetSaveLog(true, ...), and SaveLogToFile
 * writes every cache at once.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BelnoRex
{
    // 頻道使用說明:
    // BelnoRex.SetSaveLog(true, Application.persistentDataPath, "NetSpd", ".csv");
    // BelnoRex.AddStandaloneCacheTag("NsApp");
    // BelnoRex.Log("NsApp", "NS統計A429 接收端 發送速度:" + (0x0001).ToString() + " bps");
    // BelnoRex.SaveLogToFile();
    // NetSpd_NsApp.csv中會包含"NS統計A429 接收端 發送速度"的log

    public enum LogMode
    {
        /// <summary>
        /// In PermitTagMode only tags listed in DebugPermitTagList reach the main path; in
        /// ForbidTagMode every tag passes except those in DebugForbidTagList.
        /// </summary>
        PermitTagMode,
        ForbidTagMode,
    }
    
    public enum LogType
    {
        Log,
        Warning,
        Error,
        /// <summary>
        /// Internal has a label in GetLogString, but DebugBasicLog has no case for it, so such a
        /// line would be cached without reaching the Unity console.
        /// </summary>
        Internal
    }
    
    ////////////////////////////////////////////////////////////////////////////

    private static bool _bEnableLog = true;  // 是否全域開啟Log
    private static LogMode _DebugLogMode = LogMode.ForbidTagMode;  // Log模式
    /// <summary>
    /// Counts only lines that passed the main filter and is never reset, so numbering stays
    /// consecutive across the main cache.
    /// </summary>
    private static int _LogIndex = 0;

    private static List<string> DebugPermitTagList = new List<string>();  // 允許印出的Tag列表
    private static List<string> DebugForbidTagList = new List<string>();  // 不允許印出的Tag列表
    
    private static bool _bSaveLog = false;  // 是否保存Log成文件
    private static string _SavePath = string.Empty;
    private static string _SaveFileNameBase = string.Empty;
    private static string _SaveExt = ".txt";
    /// <summary>
    /// Stays null until SetSaveLog is called with save true, and SaveLogToFile skips it while null;
    /// a second SetSaveLog(true, ...) replaces it and drops the lines cached so far.
    /// </summary>
    private static StringBuilder _LogCache = null;

    private static List<string> _StandaloneSaveLogTagList = new List<string>();
    /// <summary>
    /// Keyed by the same normalized tags as _StandaloneSaveLogTagList; these counters are separate
    /// from _LogIndex.
    /// </summary>
    private static Dictionary<string, int> _StandaloneLogIndex = new Dictionary<string, int>();
    private static Dictionary<string, StringBuilder> _StandaloneLogCache = new Dictionary<string, StringBuilder>();

    ////////////////////////////////////////////////////////////////////////////
    
    public static void SetEnableLog(bool bEnable)
    {
        _bEnableLog = bEnable;
    }
    
    public static void SetDebugLogMode(LogMode logMode)
    {
        _DebugLogMode = logMode;
    }
    
    public static void SetSaveLog(bool save, string savePath, string saveFileNameBase, string saveExt = ".txt")
    {
        _bSaveLog = save;
        _SavePath = savePath;
        _SaveFileNameBase = saveFileNameBase;
        _SaveExt = saveExt;

        // With save false the old builder is kept but nothing more is appended, because every
        // append also checks _bSaveLog.
        if (_bSaveLog)
            _LogCache = new StringBuilder(string.Empty, 1048576);
    }

    public static void AddStandaloneCacheTag(string tag)
    {
        // A null or empty tag becomes "null", the same value BasicLog produces, so untagged
        // messages can also get their own standalone file.
        string modified_tag = tag;
        if (string.IsNullOrEmpty(modified_tag) == true)
            modified_tag = "null";

        // Registering a tag twice is ignored, which keeps the Add calls on both dictionaries from
        // throwing on a duplicate key.
        if (_StandaloneSaveLogTagList.Contains(modified_tag) == true)
            return;

        _StandaloneSaveLogTagList.Add(modified_tag);
        _StandaloneLogIndex.Add(modified_tag, 0);
        _StandaloneLogCache.Add(modified_tag, new StringBuilder(string.Empty, 1048576));
    }
    
    public static void AddForbidTag(string tag)  // 當DebugLogMode == LogMode.ForbidTagMode才會生效
    {
        // Duplicates are stored as given; Contains still matches, so they are harmless to
        // filtering.
        DebugForbidTagList.Add(tag);
    }
                    
    ////////////////////////////////////////////////////////////////////////////

    public static void Log(object message)
    {
        Log(null, message, null);
    }
    
    public static void Log(string tag, object message)
    {
        Log(tag, message, null);
    }
    
    public static void Log(string tag, object message, UnityEngine.Object context)
    {
        BasicLog(LogType.Log, tag, message, context);
    }

    public static void LogError(object message)
    {
        LogError(null, message, null);
    }
    
    public static void LogError(string tag, object message)
    {
        LogError(tag, message, null);
    }
    
    public static void LogError(string tag, object message, UnityEngine.Object context)
    {
        BasicLog(LogType.Error, tag, message, context);
    }
    
    public static void LogWarning(object message)
    {
        LogWarning(null, message, null);
    }
    
    public static void LogWarning(string tag, object message)
    {
        LogWarning(tag, message, null);
    }
    
    public static void LogWarning(string tag, object message, UnityEngine.Object context)
    {
        BasicLog(LogType.Warning, tag, message, context);
    }
    
    ////////////////////////////////////////////////////////////////////////////
    
    private static void BasicLog(LogType type, string tag, object message, UnityEngine.Object context)
    {
        string modified_tag = tag;
        if (string.IsNullOrEmpty(modified_tag) == true)
            modified_tag = "null";

        // The two paths do not share filtering, so a tag forbidden on the main path is still
        // recorded in its standalone cache.
        BasicLogForNormal(type, message, context, modified_tag);
        BasicLogForStandalone(type, message, context, modified_tag);
    }

    private static void BasicLogForNormal(LogType type, object message, UnityEngine.Object context, string modifiedTag)
    {
        if (_DebugLogMode == LogMode.ForbidTagMode && DebugForbidTagList.Contains(modifiedTag) == true)
            return;
        
        if (_DebugLogMode == LogMode.PermitTagMode && DebugPermitTagList.Contains(modifiedTag) == false)
            return;
        
        // For example, index 7 with tag "NsApp" and type Log gives "   7--Debug NsApp--" followed
        // by the message.
        string         log_string = GetLogString(type, _LogIndex, modifiedTag, message);
        ++_LogIndex;

        // Caching is controlled only by _bSaveLog; _bEnableLog only controls the console, so a
        // disabled log still caches and still advances the index.
        if (_bSaveLog)
            _LogCache.Append(log_string + "\r\n");

        DebugBasicLog(type, log_string, context);
    }

    private static void BasicLogForStandalone(LogType type, object message, UnityEngine.Object context, string modifiedTag)
    {
        if (_StandaloneSaveLogTagList.Contains(modifiedTag) == false)
            return;

        // Uses the per-tag counter, so the same message can have different numbers in the main and
        // standalone files.
        string log_string = GetLogString(type, _StandaloneLogIndex[modifiedTag], modifiedTag, message);
        ++_StandaloneLogIndex[modifiedTag];

        if (_bSaveLog)
            _StandaloneLogCache[modifiedTag].Append(log_string + "\r\n");
    }

    private static void DebugBasicLog(LogType InType, string log, UnityEngine.Object context)
    {
        if (_bEnableLog == false)
            return;

        switch (InType)
        {
            case LogType.Log:
                Debug.Log(log, context);
                break;
            
            case LogType.Warning:
                Debug.LogWarning(log, context);
                break;
            
            case LogType.Error:
                Debug.LogError(log, context);
                break;
        }
    }

    private static string GetLogString(LogType type, int index, string tag, object msg)
    {
        // The "null" placeholder is turned back into an empty label, so an untagged message reads
        // like "   0--Debug --text".
        tag = (!string.IsNullOrEmpty(tag) && tag != "null") ? tag : string.Empty;
        // PadLeft pads to at least four characters; indexes of 10000 and up just make the prefix
        // wider.
        string ret = index.ToString().PadLeft(4, ' ') + "--";
        switch (type)
        {
            case LogType.Log:
                ret += "Debug " + tag + "--";
                break;
            
            case LogType.Warning:
                ret += "Warning " + tag + "--";
                break;
            
            case LogType.Error:
                ret += "Error " + tag + "--";
                break;

            case LogType.Internal:
                ret += "Internal " + tag + "--";
                break;
        }

        // A null message throws NullReferenceException here, after the tag filter has already
        // passed.
        ret += msg.ToString();

        return ret;
    }
    
    ////////////////////////////////////////////////////////////////////////////

    public static void SaveLogToFile()
    {
        if (_bSaveLog == false)
            return;
        
        // The slash is appended to the stored field itself, so later calls see it already present.
        if (_SavePath.EndsWith("/") == false)
            _SavePath += "/";

        // create directory if not exist
        if (Directory.Exists(_SavePath) == false)
            Directory.CreateDirectory(_SavePath);

        if (_LogCache != null)
        {
            // With base "Run" and extension ".txt" the main file is Run.txt, and a standalone tag
            // "Net" gets Run_Net.txt.
            string file_path = _SavePath + _SaveFileNameBase + _SaveExt;
            SaveStringBuilderToFile(file_path, _LogCache);
        }

        foreach (string tag in _StandaloneSaveLogTagList)
        {
            if (_StandaloneLogCache.ContainsKey(tag) == false)
                continue;

            string file_path = _SavePath + _SaveFileNameBase + "_" + tag + _SaveExt;
            SaveStringBuilderToFile(file_path, _StandaloneLogCache[tag]);
        }
    }

    private static void SaveStringBuilderToFile(string fileFullPath, StringBuilder stringBuilder)
    {
        if (stringBuilder == null)
            return;

        // FileMode.Create overwrites any existing file. The caches are not cleared after saving,
        // so each save rewrites everything logged since caching began.
        FileStream   filestream   = new FileStream(fileFullPath, FileMode.Create);
        StreamWriter streamwriter = new StreamWriter(filestream);
        streamwriter.Write(stringBuilder);
        streamwriter.Flush();
        streamwriter.Close();
        filestream.Close();
    }
}
