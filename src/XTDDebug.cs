/*
 * Sends each message to Unity's console and also buffers a copy in memory, prefixed with the local
 * time as HH:mm:ss. SaveLog appends the buffered lines to log.txt under persistentDataPath.
 * Warnings, errors and exceptions carry a prefix only in the buffered copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's logger: writes to the Unity log and keeps the lines until SaveLog appends them to
/// log.txt under persistentDataPath.
/// </summary>
public static class XTDDebug
{
	private const string LOG_FILE_NAME = "log.txt";

	private static readonly List<string> unsavedLines = new List<string>();

	public static void Log(string aMessage)
	{
		Write(aMessage);
		Debug.Log(aMessage);
	}

	public static void LogSystem(string aMessage)
	{
		Log("[System] " + aMessage);
	}

	public static void LogWarning(string aMessage)
	{
		Write("Warning: " + aMessage);
		Debug.LogWarning(aMessage);
	}

	public static void LogError(string aMessage)
	{
		Write("Error: " + aMessage);
		Debug.LogError(aMessage);
	}

	public static void LogException(Exception anException)
	{
		Write("Exception: " + anException);
		Debug.LogException(anException);
	}

	public static void SaveLog()
	{
		try
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.AppendAllLines(Path.Combine(Application.persistentDataPath, LOG_FILE_NAME), unsavedLines);
			// The buffer is cleared only after the append succeeds. If the append throws, the
			// lines stay buffered and the next SaveLog writes them together with newer ones.
			unsavedLines.Clear();
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	private static void Write(string aLine)
	{
		unsavedLines.Add(DateTime.Now.ToString("HH:mm:ss ") + aLine);
	}
}
