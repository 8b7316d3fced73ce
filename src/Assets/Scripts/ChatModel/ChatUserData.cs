/*
 * Chat user identity whose Photon sender string is a 10-character id followed by the name. Create
 * reuses the id stored under "chatId", or generates and stores a new 10-character one, so the id
 * stays stable across sessions; Parse splits a sender string back.
 */
using System;
using UnityEngine;
using JsonFx.Json;

public class ChatUserData
{
    public string id;
    public string name;
    public string fbId { get; set; }
    public int status { get; set; }

    public ChatUserData()
    {

    }
     public ChatUserData(string id, string name)
    {
        this.id = id;
        this.name = name;
    }


    public static ChatUserData Create(string name)
    {
        string id = PlayerPrefs.GetString("chatId", string.Empty);
        if (string.IsNullOrEmpty(id))
        {
            id = StringUtils.RandomString(10);
            PlayerPrefs.SetString("chatId", id);
        }
        return new ChatUserData(id, name);
    }

    public static ChatUserData Parse(string sender)
    {
        if (sender == null || sender.Length < 10)
        {
            return new ChatUserData(sender ?? string.Empty, string.Empty);
        }
        // Example: "abcdefghijPlayer" gives id "abcdefghij" and name "Player".
        string id = sender.Substring(0, 10);
        string name = sender.Substring(10, sender.Length - 10);
        return new ChatUserData(id, name);
    }

    public bool IsSameUser(ChatUserData other)
    {
        // Compares ids only, so a user who changed name still matches.
        return id.Equals(other.id);
    }

    public bool IsHaveAvatar()
    {
        return !string.IsNullOrEmpty(fbId);
    }

    public string Nickname
    {
        get { return name; }
    }

    public string SenderID
    {
        get { return id + name; }
    }
}
