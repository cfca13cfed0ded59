// Stand-in for the Jiver chat SDK: a small in-process chat server, one channel per Join.
using System;
using System.Collections.Generic;
using UnityEngine;

public class JiverModel
{
	public class Message
	{
		readonly string sender, text;
		public Message(string sender, string text) { this.sender = sender; this.text = text; }
		public string GetSenderName() { return sender; }
		public string GetMessage() { return text; }
	}

	public class SystemMessage
	{
		readonly string text;
		public SystemMessage(string text) { this.text = text; }
		public string GetMessage() { return text; }
	}

	public class BroadcastMessage : SystemMessage
	{
		public BroadcastMessage(string text) : base(text) { }
	}
}

public static class Jiver
{
	public static Action<JiverModel.Message> OnMessage;
	public static Action<JiverModel.SystemMessage> OnSystemMessage;
	public static Action<JiverModel.BroadcastMessage> OnBroadcastMessage;

	static readonly Dictionary<string, List<JiverModel.Message>> channels = new Dictionary<string, List<JiverModel.Message>>();
	static string nickname, channel;
	static bool connected;

	public static void Init(string appKey) { Debug.Log("Jiver.Init " + appKey); }
	public static void Login(string userId, string name) { nickname = name; }

	public static void Join(string channelUrl)
	{
		channel = channelUrl;
		if (!channels.ContainsKey(channel))
			channels[channel] = new List<JiverModel.Message>();
	}

	public static void Connect(int prevMessageCount)
	{
		connected = true;
		List<JiverModel.Message> log = channels[channel];
		for (int i = Math.Max(0, log.Count - prevMessageCount); i < log.Count; i++)
			if (OnMessage != null)
				OnMessage(log[i]);
		if (OnSystemMessage != null)
			OnSystemMessage(new JiverModel.SystemMessage(nickname + " joined " + channel));
	}

	public static void Disconnect() { connected = false; }

	public static void SendMessage(string text)
	{
		if (!connected)
			return;
		var m = new JiverModel.Message(nickname, text);
		channels[channel].Add(m);
		if (OnMessage != null)
			OnMessage(m);
	}

	public static void Broadcast(string text)
	{
		if (connected && OnBroadcastMessage != null)
			OnBroadcastMessage(new JiverModel.BroadcastMessage(text));
	}
}
