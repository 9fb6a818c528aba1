// Stand-in for the Unity engine (UnityEngine): a text or bytes resource.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data;

		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
	}
}
