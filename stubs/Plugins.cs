// Stand-ins for plug-ins (plain): tk2d's platform switch, SmoothMoves' bone animation, and the
// namespaces the scripts import and take nothing from.
using UnityEngine;

public static class tk2dSystem
{
	public static string CurrentPlatform;
}

namespace SmoothMoves
{
	public class BoneAnimation : MonoBehaviour
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}
}

namespace MiniJSON { }
namespace gaia.rpg { }
namespace Helper { }
namespace TaldaDor { }
