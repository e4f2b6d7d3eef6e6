using System.Runtime.InteropServices;
using UnityEngine;
namespace Sony.PS4.PSVR
{
	/// <summary>
	/// Wraps interop calls for PSVR C API functionality.
	/// @ingroup PSVRnative
	/// </summary>


	public class Main
	{
		public delegate int eventHandler(int PSVRevent,string input);

		[DllImport("PSVR_plugin", CharSet = CharSet.Ansi)]
		public static extern void RegisterEventHandler(eventHandler callback);

		[DllImport("PSVR_plugin", CharSet = CharSet.Ansi)]
		public static extern void BeginPSVRProcessing(float[] data,int size);

		[DllImport("PSVR_plugin", CharSet = CharSet.Ansi)]
		public static extern void InitialisePSVR(string VRCpath, string GNDpath);

		[DllImport("PSVR_plugin", CharSet = CharSet.Ansi)]
		public static extern void TerminatePSVR();

		[DllImport("PSVR_plugin", CharSet = CharSet.Ansi)]
		public static extern void UpdatePSVR();
		
		/// <summary>
		/// Reads the whole clip into one float buffer and hands it to the plugin; always returns 0.
		/// </summary>
		public static int ProcessAudioClip(AudioClip audioClip)
		{
			// samples counts per channel, so it is scaled by the channel count to cover all of
			// the interleaved data here.
			int dataLength = audioClip.samples * audioClip.channels;
			float[] audioData = new float[dataLength];

			audioClip.GetData(audioData, 0);
			// The length passed must match the buffer, since the native side sees only a raw
			// array.
			BeginPSVRProcessing(audioData, dataLength);
			
			return 0;

		}


	}
}
