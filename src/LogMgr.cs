/*
 * Static logging to a file, filtered per subject and active only while enableLogging is true. The
 * first message creates game.log in the temporary cache path, overwriting any earlier file. Every
 * line is flushed as it is written and can also be echoed to the Unity console.
 */
using UnityEngine;
using System.Collections.Generic;

using System.IO;

public class LogMgr{
	public enum LogLevel{
		NONE = 0, //no messages
		CRITICAL_ERROR = 1, //critical issues
		RELEASE = 2, //things that will persist in release builds
		DEFAULT = 3, //makes it into logs by default
		DEBUG = 4, //only appears when we need to log data
	}
	
	private static Dictionary<string, LogLevel> dictLogLevel = new Dictionary<string, LogLevel>();
	
	private static System.IO.FileStream stream;
	private static System.IO.StreamWriter writer;
	
	public static bool enableLogging = false;
	public static bool enableLogToConsole = false;
	
	public static void log(string subject, string msg){
		if(enableLogging == false) return;
		log(LogLevel.DEFAULT, subject, msg);
	}
	
	public static void log(LogLevel logLevel, string subject, string msg){
		if(enableLogging == false) return;
		if(stream == null){
			createLog(Application.temporaryCachePath+"/game.log");	
		}
		// A message is written when its level is at most the subject's level. Unknown subjects are
		// registered as DEFAULT, so a DEBUG (4) message for them is dropped while a RELEASE (2)
		// message is written.
		if(logLevel <= getLogLevel(subject)) writeLine(subject, msg);
		
		// The editor pauses on a critical error even when the line itself was filtered out.
		if(logLevel == LogLevel.CRITICAL_ERROR) Debug.Break();
	}
	
	public static void setLogLevel(string subject, LogLevel logLevel){
		if(enableLogging == false) return;
		getLogLevel(subject);//make sure entry for this subject exists
		dictLogLevel[subject] = logLevel;
	}
	
	protected static LogLevel getLogLevel(string subject){
		if(enableLogging == false) return LogLevel.NONE;
		LogLevel logLevel;
		if(!dictLogLevel.TryGetValue(subject, out logLevel)){
			//entry does not exist
			logLevel = LogLevel.DEFAULT;
			dictLogLevel.Add(subject, logLevel);
		}
		return logLevel;
	}
	
	protected static void createLog(string filePath){
		Debug.Log("creating log file: "+filePath);
		stream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
		writer = new StreamWriter(stream);
		writer.AutoFlush = true;
	}
	
	protected static void writeLine(string subject, string line){
		writer.WriteLine("["+subject+"] "+line);
		if(enableLogToConsole){
			Debug.Log("["+subject+"] "+line);
		}
	}
}
