using System;
using System.Reflection;
using UnityEngine;

// The project's settings and scene list: what the Unity editor's project and build settings would hold.
public static class Scenes
{
	// User layers (Unity's built-ins are 0..5).
	public const int DrawPath = 8, PathInputObject = 9, Marker = 10, PathDestObject = 11, DeadPath = 12, MarkerPath = 13, Floor = 14;
	static readonly string[] layerNames = { "DrawPath", "PathInputObject", "Marker", "PathDestObject", "DeadPath", "MarkerPath", "Floor" };

	public static void Setup()
	{
		Host.Reset();
		for (int i = 0; i < layerNames.Length; i++) Host.SetLayer(DrawPath + i, layerNames[i]);
		ResetStatics();
		Host.RegisterScene("_Intro", MenuScenes.Intro);
		Host.RegisterScene("_MainMenu", () => MenuScenes.MainMenu(false));
		Host.RegisterScene("_Demo_MainMenu", () => MenuScenes.MainMenu(true));
		Host.RegisterScene("World", () => WorldScenes.Build(false));
		Host.RegisterScene("_Demo_World", () => WorldScenes.Build(true));
	}

	// A fresh process: every static field of the game's scripts back to its default, then its initializer.
	static void ResetStatics()
	{
		const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		var asm = typeof(GameLogic).Assembly;
		foreach (var t in asm.GetTypes())
			for (var type = t; type != null && type.Assembly == asm; type = type.BaseType)
			{
				if (type.ContainsGenericParameters || type.Name.StartsWith("<")) continue;
				foreach (var f in type.GetFields(all))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				type.TypeInitializer?.Invoke(null, null);
			}
	}
}
