/*
 * Fades a full-screen Image. After Start or Fadein, alpha drops from 1 to 0 over FadeTime and the
 * object then deactivates; Fadeout reactivates it and raises alpha back to 1 over FadeTime. The
 * fade-in branch is checked first, so a fade-out waits until it ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class Curtain : MonoBehaviour {
	public float FadeTime = 1.0f;

	float sinceCreate;
	Image img;
	float alpha = 1.0f;
	/// <summary>
	/// Starts far above FadeTime so the fade-out branch stays idle until Fadeout sets it to 0.
	/// </summary>
	float sinceFadeout = 1000.0f;

	void Start () {
		img = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		if(sinceCreate<FadeTime)
		{
			sinceCreate += Time.deltaTime;
			Color temp = img.color;
			temp.a = 1.0f - sinceCreate/FadeTime;
			temp.a = temp.a<0.0f?0.0f:temp.a;
			img.color = temp;
			if(sinceCreate>=FadeTime)
			{
				gameObject.SetActive(false);
			}
		}
		else if(sinceFadeout<FadeTime)
		{
			sinceFadeout += Time.deltaTime;
			Color temp = img.color;
			temp.a = sinceFadeout/FadeTime;
			temp.a = temp.a>1.0f?1.0f:temp.a;
			img.color = temp;
		}
	}

	public void Fadeout()
	{
		gameObject.SetActive(true);
		sinceFadeout = 0;
	}

	public void Fadein()
	{
		sinceCreate = 0;
		sinceFadeout = 1000;
	}
}
