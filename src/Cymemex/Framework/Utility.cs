/*
 * Makes new random GUID strings as 32 hex digits without hyphens.
 */
using System;
using UnityEngine;

namespace Cymemex.Framework
{
	public class Utility
	{
		public Utility ()
		{
		}

		public static string CreateGUID()
		{
			return Guid.NewGuid().ToString("N");
		}
	}
}
