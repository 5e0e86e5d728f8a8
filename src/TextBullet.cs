/*
 * A piece of on-screen text with a rectangle, a colour and a speed, where the speed defaults to
 * 80.
 */
using UnityEngine;

public class TextBullet
{
	public string text = string.Empty;
	public Rect position;
	public float speed;
	public Color color;
	public int uid;
	
	public TextBullet(string text1, Rect position1, Color color1, float speed1 = 80f)
	{
		text = text1;
		position = position1;
		color = color1;
		speed = speed1;
		// Takes its id from a shared counter that wraps from 2001 back to 1, so ids repeat after
		// 2000 bullets.
		uid = GameStatus.currentTextBulletUid;
		GameStatus.currentTextBulletUid ++;
		if (GameStatus.currentTextBulletUid > 2000)
			GameStatus.currentTextBulletUid -= 2000;
	}
}
