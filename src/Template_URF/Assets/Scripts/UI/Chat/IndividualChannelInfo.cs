/*
 * Groups one private conversation's user, channel view and chat head.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndividualChannelInfo {
    public ChatUserData userData;
    public UIChatChannel chatChannel;
    public UIChatHeadItem chatHead;
}
