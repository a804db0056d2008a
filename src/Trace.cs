using UnityEngine;
using DebugTools;
/// <summary>
/// Logs the concatenated arguments to the Unity console only when bOutput is true, and to
/// DebugSocket whenever it is connected, whatever bOutput is.
/// </summary>
public class Trace
{
	public static bool bOutput = false;
	public Trace()
	{}
	
	public static void log(params object[] args)
	{
		//调试模式
		if(bOutput)
		{
			string temp = string.Empty;
			for(int i = 0; i< args.Length; i++)
			{
				string one = args[i].ToString();
				temp += one;
			}
			
			Debug.Log(temp);
		}

		if (!DebugSocket.GetInstance().isConected())
		{
			return;
		}
		string temp2 = string.Empty;
		for(int i = 0; i< args.Length; i++)
		{
			string one = args[i].ToString();
			temp2 += one;
		}
		
		DebugSocket.GetInstance().SendMessage(temp2);
	}
}
