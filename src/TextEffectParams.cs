using System;

/// <summary>
/// The texts one kill-streak step picks from.
/// </summary>
[Serializable]
public class TextEffectParams
{
	public string[] Texts;

	public string GetRandomText()
	{
		return Texts[UnityEngine.Random.Range(0, Texts.Length)];
	}
}
