/*
 * Serializable pair of an integer index and a sprite.
 */
using UnityEngine;

[System.Serializable]
public class ChatItem {
	public int index;
	public Sprite sprite;
}
