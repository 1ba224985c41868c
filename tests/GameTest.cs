/*
 * Gives each xunit test class the same fresh starting state, so tests that share game statics
 * cannot affect each other. All writable static fields in the game's assemblies are captured once.
 * Each test's constructor writes copies of those values back, resets the Host, creates a temporary
 * save folder, fixes the screen size and paths, and starts a GameServerHost on a free loopback
 * port. Dispose undoes the Host, server and folder steps. Test parallelization is turned off
 * because every test shares these statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from the game's first static values, a fresh engine, save folder and server.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Built once, when the class is first touched and before any test changes a static, so it
	/// holds the starting values.
	/// </summary>
	static readonly List<(FieldInfo, object)> statics = Snapshot();

	protected readonly GameServerHost server;
	protected readonly string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		// Copy runs again on restore, so a test that writes into a restored array or list cannot
		// change the snapshot later tests restore from.
		foreach((FieldInfo f, object v) in statics) f.SetValue(null, Copy(v));
		Host.Reset();
		Directory.CreateDirectory(save);
		Host.SetScreen(1136, 640);
		Host.SetPaths(AppContext.BaseDirectory, save, Path.Combine(AppContext.BaseDirectory, "Resources"));
		Scenes.Register();
		// Binding port 0 lets the OS pick a free port. The listener stops at once so the server
		// can bind that port itself.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		server = GameServerHost.Start(port, Path.Combine(AppContext.BaseDirectory, "giftcodes.txt"));
		// Every game request built from serverurl now reaches the local server for this test.
		globalData.serverurl = "http://127.0.0.1:" + port;
	}

	public void Dispose()
	{
		Host.Reset();
		server.Stop();
		// The recursive delete also removes anything the game saved during the test.
		Directory.Delete(save, true);
	}

	// Boots as the example does: first scene, SDK start (OnFinishInit -> SetupScene and login).
	protected void Boot()
	{
		Host.LoadScene(Scenes.first);
		BrivoRix.Unity3d.SdkU3d.Start();
		Host.Settle();
	}

	protected static GameObject Find(string name)
	{
		return Host.FindAny(name);
	}

	protected static void Click(string name)
	{
		GameObject g = GameObject.Find(name);
		// A missing object fails here with its name, before any click is sent.
		Assert.True(g, name + " is not shown");
		Host.Click(g);
		Host.Settle();
	}

	protected static string Text(string name)
	{
		return Find(name).GetComponent<UILabel>().text;
	}

	static List<(FieldInfo, object)> Snapshot()
	{
		Type[] types = new[] { typeof(globalData), typeof(BrivoRix.Unity3d.SdkU3d), typeof(UILabel) }
			.SelectMany(t => t.Assembly.GetTypes()).ToArray();
		List<(FieldInfo, object)> list = new List<(FieldInfo, object)>();
		// Static fields of open generic types cannot be read without type arguments, so those
		// types are skipped.
		foreach(Type t in types.Where(t => !t.ContainsGenericParameters))
		{
			foreach(FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// Only assignable fields are kept, since the constructor writes each one back with
				// SetValue.
				if(!f.IsInitOnly && !f.IsLiteral) list.Add((f, Copy(f.GetValue(null))));
			}
		}
		return list;
	}

	static object Copy(object v)
	{
		// Arrays get a shallow clone. An int[3] becomes a new int[3] with the same items, so
		// writes to elements stay in one test.
		if(v is Array a) return a.Clone();
		// Generic collections are rebuilt through a constructor that takes the old collection. Any
		// other value is returned as is and stays shared.
		if(v is System.Collections.ICollection && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
		return v;
	}
}
