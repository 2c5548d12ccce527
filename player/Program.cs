// Unity's player for the stand-in engine: the build's scene list, each scene's root objects, frames and typed commands.
using System;
using UnityEngine;

public static class Program
{
	public static int Main (string[] args)
	{
		StandIn.Echo = true;
		StandIn.Run (1);
		return 0;
	}
}
