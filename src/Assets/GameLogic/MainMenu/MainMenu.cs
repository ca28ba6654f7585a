using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using Assets.GameLogic.Base;


namespace Assets.GameLogic.MainMenu
{
	/// <summary>
	/// Skript der Main Menu. So verylikewowwsome
	/// </summary>
    class MainMenu : MonoBehaviour
    {
		public Image img;  //main menue picture
		public AudioSource music; //the main menu music

		public GameObject loodInfo;  

		public Text InfoText; //loading text

		public Image LodImage; // image of the loading circle

		private bool load;

		private AsyncOperation aysinc;
		private float fade;

		private float rot;


		public void Start()
		{
		}
		/// <summary>
		/// starts the game
		/// </summary>
		public void startGame()
		{
			img.gameObject.SetActive(true);
			load = true;
			// The fallback fires 30 seconds after start whatever the progress. Nothing in this
			// class cancels it, so it loads build index 1 even while the async load is still
			// running.
			this.Invoke ("LoadIfStuck", 30);
		}

		//load the scene after is was not loded for 30+ seconds
		public void LoadIfStuck()
		{
			SceneManager.LoadScene (1);
		}


		public void Update()
		{
			try
			{
				if (load) //if you pressed start
				{
					//is used to fade the menu out, also fades out the main menu music
					fade += Time.deltaTime;
					// fade grows by frame time, so the menu image is opaque and the music silent
					// after about one second of frames.
					img.color = new Color (1f, 1f, 1f, fade);
					this.music.volume = 1 - fade;

					//starts the loading of the scene
					if (fade >= 1) 
					{
						loodInfo.SetActive (true); //actives the loading screen

						// Without this guard a new async load would start on every frame once fade
						// has reached 1.
						if(aysinc == null)
							this.aysinc = SceneManager.LoadSceneAsync (1);// starts loading the scene

						this.aysinc.allowSceneActivation = true; // the scene is activated as soon as it is loaded

						if (aysinc.isDone) 
						{
						}


					}
				}
				//when the scene starts the loading should gie some information about the loading state
				if (this.aysinc != null) 
				{
					// Progress 0.456 shows "46%". Anything above 0.9 switches to the short text.
					if (aysinc.progress <= 0.9f)
						InfoText.text = "Loading next scene " + Mathf.Round (aysinc.progress*100)+"%";
					else
						InfoText.text = "Loading nearly there!";
	
					// GetSceneAt counts loaded scenes, not build indices.
					if (SceneManager.GetSceneAt(1).isLoaded)
					{
						InfoText.text = "Is Loaded";
						SceneManager.SetActiveScene (SceneManager.GetSceneAt (1));
						SceneManager.UnloadSceneAsync (0);
					}
					
				}
				// rotates the image of the loading circle
				this.LodImage.GetComponent<RectTransform>().Rotate(new Vector3(0,0,this.rot));
				// rot is 0 on the first frame and -2 after that, so the circle turns 2 degrees per
				// frame and its speed follows the frame rate.
				this.rot = -2;

			}
			catch(Exception e)
			{
				// Any exception in a frame falls back to the direct load and shows its message.
				this.LoadIfStuck ();
				InfoText.text = e.Message;
			}

		}
			


		/// <summary>
		/// quits the game. obviously
		/// </summary>
    	public void quit()
    	{
			Application.Quit();
    	}
    }
}
