/*
 * Fades a full-screen background sprite, plus an optional logo that tracks its alpha. SetFadeOut
 * starts a fade to opaque after an optional delay. SetFadeIn starts a fade from opaque to clear.
 * Update advances whichever one is active until bActive drops. Fade-in completion and ResetAll
 * both clear ProgressManager.isResurrection.
 */
using UnityEngine;

public class ProgressFadeOut : MonoBehaviour {
	public UISprite		spriteBG;
	
	private enum FadeOutState
	{
		eFadeIn,
		eFadeOut,
	};
	
	public float	duration;
	public float	curTick;
	public float	delay;
	
	public bool		bActive;
	
	private FadeOutState state;

	public UnityEngine.Color FadeColor = Color.white;

	public UISprite spriteLogo;

	// Use this for initialization
	void Start () 
	{		
	}
	
	/// <summary>
	/// Stops any fade immediately with everything transparent.
	/// </summary>
	public void ResetAll()
	{
		if (spriteLogo != null) 
		{
			this.spriteLogo.alpha = 0;
		}
		this.spriteBG.alpha = 0;
		this.bActive = false;
		this.delay = 0;
		this.curTick = 0;
		ProgressManager.instance.isResurrection = false;
	}
	
	// Update is called once per frame
	void Update () {

		if (this.bActive == true) {
						// While a fade-out delay counts down, alpha is held at 0; the delay is
						// clamped to 0 so the next frame starts the fade.
						if (this.delay > 0 && this.state == FadeOutState.eFadeOut) {
								this.delay -= Time.deltaTime;
								if (this.delay <= 0) {
										this.delay = 0;
								}
								if (this.state == FadeOutState.eFadeOut ) 
								{
										this.spriteBG.alpha = 0;
										if (spriteLogo != null) {
												this.spriteLogo.alpha = 0;
										}
								}
						} else {
								if (this.state == FadeOutState.eFadeOut) {
										this.curTick += Time.deltaTime;
										
										// A zero duration finishes on the first active frame, so
										// the division below is never reached.
										if (this.curTick >= this.duration) {
												this.spriteBG.alpha = 1;
												this.bActive = false;
												if (spriteLogo != null) {
														this.spriteLogo.alpha = 1;
												}
										} else {
												// This reduces to curTick / duration; duration 2 and
												// curTick 0.5 give 1 - 1.5/2 = 0.25.
												this.spriteBG.alpha = 1 - (this.duration - curTick) / this.duration;
												if (spriteLogo != null) {
														this.spriteLogo.alpha = this.spriteBG.alpha;
												}
										}
								} else {
										this.curTick += Time.deltaTime;
										// A fade-in always ends by 3 seconds; with a longer
										// duration, alpha jumps from its current value to 0 at
										// that point.
										if (this.curTick > 3.0f) {
												this.spriteBG.alpha = 0;
												this.bActive = false;
												if (spriteLogo != null) {
														this.spriteLogo.alpha = 0;
												}
												ProgressManager.instance.isResurrection = false;
										} else if (this.curTick >= this.duration) {
												this.spriteBG.alpha = 0;
												this.bActive = false;
												if (spriteLogo != null) {
														this.spriteLogo.alpha = 0;
												}
												ProgressManager.instance.isResurrection = false;
										} else {
												// Duration 2 and curTick 0.5 give alpha 0.75.
												this.spriteBG.alpha = (this.duration - curTick) / this.duration;
												if (spriteLogo != null) {
														this.spriteLogo.alpha = this.spriteBG.alpha;
												}
										}
								}
						}
				}
	}
	
	/// <summary>
	/// The colour is applied only here. Both sprites are re-enabled at alpha 0 so the fade starts
	/// from transparent.
	/// </summary>
	public void SetFadeOut( float _duration, float _delay, UnityEngine.Color _color )
	{

		this.delay = _delay;
		this.duration = _duration;

		spriteBG.enabled = true;
		this.spriteBG.alpha = 0;
		this.spriteBG.color = _color;

		if (spriteLogo != null) {
			spriteLogo.enabled = true;
			this.spriteLogo.alpha = 0;
				}
		
		this.curTick  = 0;
		this.bActive = true;
		this.state = FadeOutState.eFadeOut;
	
	}
	
	/// <summary>
	/// The sprites are not re-enabled and keep their colour, so this relies on state left by an
	/// earlier SetFadeOut.
	/// </summary>
	public void SetFadeIn( float _duration )
	{
		this.delay = 0;
		this.duration = _duration;
		this.state = FadeOutState.eFadeIn;
		
		this.spriteBG.alpha = 1f;
		if (spriteLogo != null) {
						this.spriteLogo.alpha = this.spriteBG.alpha;
				}
		
		this.bActive = true;
		this.curTick = 0;
	}
}
