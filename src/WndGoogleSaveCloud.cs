/*
 * Declares a window that supplies only its prefab name and no behaviour.
 */
using UnityEngine;

namespace BeldeVia
{
	public sealed class WndGoogleSaveCloud : Window<WndGoogleSaveCloud>
	{
		public override string	PrefabName	{ get { return "WndGoogleSaveCloud";	} }

		public WndGoogleSaveCloud()
		{
		}
	}
}
