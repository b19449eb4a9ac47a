/*
 * Wraps a media player control with a seek slider and playback buttons inside a panel. Open wires
 * the player's ready, error and end callbacks and hides the player. OpenVideo shows the loading
 * indicator, decrypts a hex-encoded URL and loads the movie, and the ready callback then hides
 * loading and shows the slider. Update moves the slider with playback, and a finished drag seeks
 * the player. mShownValue holds the last value written, so the two directions don't overwrite each
 * other. StopVideo and Close put everything back in the hidden state.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Main.UI
{
	public class Panel_H5Animation : AirPanel 
	{
		public MediaPlayerCtrl _Movie;
		public UISlider _MovieSlider;
		/// <summary>
		/// Last slider value set by code or by a finished drag. A slider value that differs from it
		/// means a drag is still in progress.
		/// </summary>
		private float mShownValue;
		
		void Start () 
		{
			_MovieSlider.onDragFinished = HandleOnDragFinished;
			mShownValue = _MovieSlider.value;
		}
		
		void HandleOnDragFinished ()
		{
			if(_Movie != null)
			{
				_Movie.SetSeekBarValue(_MovieSlider.value);
			}
			// Records the dropped position so the next Update sees no pending drag and goes back
			// to following playback.
			mShownValue = _MovieSlider.value;
		}
		
		public override void Open ()
		{
			base.Open ();
			_Movie.OnReady = OnMovieReady;
			_Movie.OnVideoError = OnMovieError;
			_Movie.OnEnd = OnMovieEnd;
			
			// The player stays hidden until OpenVideo loads something.
			_Movie.gameObject.SetActive(false);
		}
		
		public override void Close ()
		{
			base.Close ();

			GM.PM.Loading(false);
			
			// Callbacks are cleared before Stop and deactivation, so later player events don't
			// reach this panel.
			_Movie.OnReady = null;
			_Movie.OnVideoError = null;
			_Movie.OnEnd = null;
			_Movie.Stop ();
			_Movie.gameObject.SetActive(false);
			
			NGUITools.SetActive(_MovieSlider.gameObject,false);
			
			CloseWebView ();
		}

		public void Play()
		{
			_Movie.Play();
			// Also resets any 2x speed left by SpeedUp back to normal.
			_Movie.SetSpeed(1f);
		}

		public void Pause()
		{
			_Movie.Pause();
		}

		public void Stop()
		{
			_Movie.Stop();
		}

		public void SpeedUp()
		{
			_Movie.SetSpeed(2f);
		}

		/// <summary>
		/// The slider follows playback every frame, except while the user has moved it and the
		/// drag has not finished yet.
		/// </summary>
		protected override void Update ()
		{

			base.Update ();
			if (_Movie != null && _MovieSlider.value == mShownValue)
			{

				_MovieSlider.value = _Movie.GetSeekBarValue();
				mShownValue = _MovieSlider.value;
			}
		}
		
		void OnMovieReady()
		{
			GM.PM.Loading(false);
			NGUITools.SetActive(_MovieSlider.gameObject,true);
			
		}
		
		void OnMovieError( MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
		{

			GM.PM.Loading(false);
			StopVideo ();
		}
		
		void OnMovieEnd()
		{
			GM.PM.Loading(false);
			StopVideo ();
		}
		
		void CloseWebView()
		{
		}
		
		void OpenVideo( string url, float aspact )
		{
			GM.PM.Loading(true);
			RC4Crypto rc4 = new RC4Crypto();
			string tProductUrl = rc4.Decrypt(url,"RC4_KEY_PLACEHOLDER",CryptoBase.EncoderMode.HexEncoder);

			Log.i("open video "+ tProductUrl);
			
			_Movie.gameObject.SetActive(true);

			_Movie.Load(tProductUrl);
			_Movie.GetComponent<UITexture>().aspectRatio = aspact;
		}
		
		public void StopVideo()
		{
			GM.PM.Loading(false);
			_MovieSlider.value = 0f;
			// Kept equal to the slider so Update resumes tracking after the reset to 0.
			mShownValue = _MovieSlider.value;
			NGUITools.SetActive(_MovieSlider.gameObject,false);
			_Movie.GetComponent<UITexture>().mainTexture = null;
			_Movie.Stop();
			_Movie.UnLoad();

			_Movie.gameObject.SetActive(false);
			
		}
		
		
	}
}
