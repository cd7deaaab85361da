using UnityEngine;

public class VFTime
{
	/// <summary>
	/// media time format:
	/// HH:mm:ss
	/// where HH is hours, mm is minutes and ss is seconds
	/// </summary>
	/// <param name="ms">time in milliseconds</param>
	public static string FormatTime(int ms)
	{
        // Truncates toward zero; 3,725,000 ms gives 01:02:05. Hours are not wrapped.
        float fs = ms/1000f;
        int seconds = (int)fs % 60; 

        float fm = (int)fs / 60;
        int minute = (int)fm % 60;

        float fh = (int)fm / 60;
        int hour = (int)fh;

        return hour.ToString("D2") + ":" + minute.ToString("D2") + ":" + seconds.ToString("D2");
	}
}
