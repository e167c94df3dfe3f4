/*
 * Runs the guided tutorial overlay. Refresh lays out the box, text, forward icon and highlights
 * for the current _Tutorial step. Close carries out that step's game action, then either opens the
 * next step or closes the overlay. The highlights are an arrow, a button rect placed over a target
 * and an area. For targets that may move, some steps re-place the arrow and button every frame
 * through the Position coroutine, which Reset stops. OpenChoice shows the start/skip selection and
 * locks navigation, Default clears all tutorial state and unlocks navigation, and Close does
 * nothing while Instance.RTurn is set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UITutorial : UIWindow
	{
        /// <summary>
        /// The step being shown. Refresh and Close read its Data, Default sets it to null, and
        /// Close skips all step handling when it is null.
        /// </summary>
        [NonSerialized]
        public _Tutorial Tutorial;

        /// <summary>
        /// Text box, placed over a parent window, by Data.Position, or on desktop next to the
        /// arrow.
        /// </summary>
        public RectTransform Box;
        public Transform ElementsTransform;

        /// <summary>
        /// Forward icon. Refresh hides it for steps that Close turns into a game action and
        /// otherwise picks its sprite.
        /// </summary>
        public Image Forward;
        /// <summary>
        /// Start/skip selection, shown by OpenChoice and hidden by StartTutorial and SkipTutorial.
        /// </summary>
        public GameObject Selection;

        public Text StartName;
        public Text ResumeName;

        /// <summary>
        /// Highlight rects: Pause is copied over the game's pause control on each Refresh, Arrow
        /// and Button mark the step's target, and Area is shown for step 56.
        /// </summary>
        public RectTransform Pause;
        public RectTransform Arrow;
        public RectTransform Button;
        public RectTransform Area;

        public Sprite Game;
        public Sprite Menu;

        public GameObject Lock;

        [Header ("Text")]
        public UIFormat Format;


        //Internal
        RectTransform rect;
        /// <summary>
        /// Handle of the Position coroutine, kept so Reset can stop it. Its lambda reads the rect
        /// field on every frame.
        /// </summary>
        IEnumerator RPosition;


        //
        //Start
        //
        internal void Refresh ()
        {
            // Any exception is logged with the step ID instead of propagating, and the layout done
            // before it is kept.
            try
            {
                if (UI.Navigation.inGame)
                {
                    Background.sprite = Game;
                }
                else
                {
                    Background.sprite = Menu;
                }

                // Both the background and the window transform are shown here; Default hides them
                // again.
                Background.gameObject.SetActive(true);
                Transform.gameObject.SetActive (true);

                Format.Set (Language.Tutorials [Tutorial.Data.ID], "");


                // Every ID in this list also has an action in Close, so the forward icon is hidden
                // while the step waits on that action. Step 7 has a Close action but keeps the
                // icon.
                switch (Tutorial.Data.ID)
                {
                    case 5:
                    case 36:
                    case 38:
                    case 39:
                    case 40:
                    case 41:
                    case 42:
                    case 43:
                    case 44:
                    case 45:
                    case 46:
                    case 48:
                    case 49:
                    case 50:
                    case 51:
                        Forward.enabled = false;
                        break;

                    default:
                        Forward.enabled = true;


                        // In game the icon is forward when a next step exists and exit on the last
                        // step; outside the game it is always the menu exit.
                        if (UI.Navigation.inGame)
                        {
                            if (Tutorial.Data.Next)
                            {
                                Forward.sprite = Lib.Sprite.Forward;
                            }
                            else
                            {
                                Forward.sprite = Lib.Sprite.Exit;
                            }
                        }
                        else
                        {
                            Forward.sprite = Lib.Sprite.ExitMenu;
                        }
                        break;
                }



                // With a parent, the box is centred on it and then moved by (pivot.y − 0.5) ×
                // height. For example, pivot y 1 and height 200 move it 100 down, while pivot 0.5
                // leaves it centred.
                if (Parent)
                {
                    float move = Parent.Transform.pivot.y - 0.5f;

                    Box.position = Parent.Transform.ToScreenSpace().center;
                    Box.anchoredPosition = new Vector2 (Box.anchoredPosition.x, Box.anchoredPosition.y - move * Parent.Transform.sizeDelta.y);
                }
                else
                {
                    float position = 0;

                    // Without a parent, anchors follow Data.Position: middle at the centre, up 400
                    // below the top edge, down 450 above the bottom. Any other value keeps the old
                    // anchors at offset 0.
                    switch (Tutorial.Data.Position)
                    {
                        case _Tutorial._Position.Middle:

                            Box.anchorMin = new Vector2 (0.5f, 0.5f);
                            Box.anchorMax = new Vector2 (0.5f, 0.5f);
                            position = 0;            
                            break;

                        case _Tutorial._Position.Up:

                            Box.anchorMin = new Vector2 (0.5f, 1f);
                            Box.anchorMax = new Vector2 (0.5f, 1f);
                            position = -400f;
                            break;

                        case _Tutorial._Position.Down:

                            Box.anchorMin = new Vector2 (0.5f, 0f);
                            Box.anchorMax = new Vector2 (0.5f, 0f);
                            position = 450f;
                            break;
                    }

                    Box.anchoredPosition = new Vector2 (0, position);
                }



                //Others
                SetButton (Pause, Lib.UI.Game.PauseTransform);

                // Per-step highlights. Refresh never hides earlier highlights; Close calls Reset
                // before opening a next step, and steps missing here get only the pause copy.
                switch (Tutorial.Data.ID)
                {
                    //PARTY
                    case 2:

                        // The second argument is the arrow's z rotation, and it also decides which
                        // side of the target the arrow sits on.
                        SetArrow (Lib.UI.Game.PartyTransform, 60f);
                        break;



                    //COUNTRY
                    case 3:

                        SetArrow (Lib.UI.Game.NationTransform, 300f);
                        break;



                    //CONSTITUTION
                    case 56:

                        // Step 56 only shows the area; no arrow or button is placed.
                        SetArea ();
                        break;



                    //PROPOSALS
                    case 4:

                        SetArrow (Lib.UI.Game.Calendar.Simple.Elements[0].GetComponent<RectTransform> (), 60f);
                        break;



                    //TURN
                    case 5:

                        SetArrow (Lib.UI.Game.TurnButtonTransform, 120f);
                        SetButton (Lib.UI.Game.TurnButtonTransform);
                        break;



                    //CALENDAR
                    case 36:

                        SetArrow (Lib.UI.Game.CalendarTransform, 120f);
                        SetButton (Lib.UI.Game.CalendarTransform);
                        break;



                    //ACTIONS
                    case 38:

                        SetArrow (Lib.UI.Game.CalendarTransform, 120f);
                        SetButton (Lib.UI.Game.CalendarTransform);
                        break;



                    //INTERVIEW - PREPARE
                    case 39:

                        SetArrow (Lib.UI.Game.Calendar.Simple.Elements[1].GetComponent<RectTransform> (), 60f);
                        SetButton (Lib.UI.Game.Calendar.Simple.Elements[1].GetComponent<RectTransform> ());
                        break;


                    //INTERVIEW - PERSONS
                    case 40:

                        // The rect is read once here, but the Position lambda reads the field
                        // every frame, so the arrow and button follow the target if it moves.
                        rect = Lib.UI.Game.Calendar.currentWindow.InterviewTransform;

                    	// Reset must stop this loop before another step starts one, since
                    	// RPosition holds only the latest handle.
                    	StartCoroutine (RPosition = Position(() =>
                        {
                    		SetArrow (rect, 60f);
                       		SetButton (rect);
                        }));
                        break;



                    //INTERVIEW - SELECT PERSON
                    case 41:

                        // The current calendar page must be a UICalendarInterview; otherwise the
                        // cast throws and the catch logs it.
                        rect = ((UICalendarInterview)Lib.UI.Game.Calendar.currentWindow.currentPage).MemberBox.GetComponent<RectTransform>();

                    	StartCoroutine (RPosition = Position(() =>
                        {
                    		SetArrow (rect, 60f);
                       		SetButton (rect);
                        }));
                        break;
                        


                    //INTERVIEW - SELECT MEMBER
                    case 42:

                        // The target is the first row of the list held by the interview page's
                        // first sub-window.
                        rect = ((UICalendarInterview)Lib.UI.Game.Calendar.currentWindow.currentPage).Window.Windows[0].GetComponent<UIList>().Directory.GetChild(0).GetComponent<RectTransform>();

                        StartCoroutine (RPosition = Position(() =>
                        {
                            SetArrow (rect, 60f);
                            SetButton (rect);
                        }));
                        break;



                    //INTERVIEW - MEDIA
                    case 43:

                        rect = ((UICalendarInterview)Lib.UI.Game.Calendar.currentWindow.currentPage).MediaBox.GetComponent<RectTransform>();

                    	StartCoroutine (RPosition = Position(() =>
                        {
                    		SetArrow (rect, 60f);
                       		SetButton (rect);
                        }));
                        break;



                    //INTERVIEW - SELECT MEDIA
                    case 44:

                        rect = ((UICalendarInterview)Lib.UI.Game.Calendar.currentWindow.currentPage).Window.Windows[0].GetComponent<UIList>().Directory.GetChild(0).GetComponent<RectTransform>();

                        StartCoroutine (RPosition = Position(() =>
                        {
                            SetArrow (rect, 60f);
                            SetButton (rect);
                        }));
                        break;



                    //INTERVIEW - CONFIRM
                    case 45:

                        // Steps 45, 46 and 51 point at the turn button the same way step 5 does.
                        SetArrow (Lib.UI.Game.TurnButtonTransform, 120f);
                        SetButton (Lib.UI.Game.TurnButtonTransform);
                        break;



                    //INTERVIEW - TURN
                    case 46:

                        SetArrow (Lib.UI.Game.TurnButtonTransform, 120f);
                        SetButton (Lib.UI.Game.TurnButtonTransform);
                        break;



                    //MISSION - PREPARE
                    case 48:

                        SetArrow (Lib.UI.Game.Calendar.Simple.Elements[0].GetComponent<RectTransform> (), 60f);
                        SetButton (Lib.UI.Game.Calendar.Simple.Elements[0].GetComponent<RectTransform> ());
                        break;


                    //MISSION - SELECT MISSION
                    case 49:

                        // Selecting a mission uses the same interview page type, with its
                        // MissionBox as the target.
                        rect = ((UICalendarInterview)Lib.UI.Game.Calendar.currentWindow.currentPage).MissionBox.GetComponent<RectTransform>();

                    	StartCoroutine (RPosition = Position(() =>
                        {
                    		SetArrow (rect, 60f);
                       		SetButton (rect);
                        }));
                        break;



                    //MISSION - SELECT MEMBER
                    case 50:

                        rect = ((UICalendarInterview)Lib.UI.Game.Calendar.currentWindow.currentPage).Window.Windows[0].GetComponent<UIList>().Directory.GetChild(0).GetComponent<RectTransform>();

                        StartCoroutine (RPosition = Position(() =>
                        {
                            SetArrow (rect, 60f);
                            SetButton (rect);
                        }));
                        break;



                    //MISSION - CONFIRM
                    case 51:

                        SetArrow (Lib.UI.Game.TurnButtonTransform, 120f);
                        SetButton (Lib.UI.Game.TurnButtonTransform);
                        break;
                }
            }
            catch (Exception e)
            {
				Log.ERROR(48, e, Tutorial.Data.ID);
            }
        }


        //
        //Set button
        //
        internal void SetButton (RectTransform target)
        {
            // The single-argument form places the tutorial's own Button highlight.
            SetButton (Button, target);
        }

        /// <summary>
        /// Shows the highlight at the target's screen-space centre and copies pivot, size and
        /// scale, so it covers the same area.
        /// </summary>
        internal void SetButton (RectTransform button, RectTransform target)
        {
        	button.gameObject.SetActive (true);

            button.position = target.ToScreenSpace().center;
            button.pivot = target.pivot;
            button.sizeDelta = target.sizeDelta;
            button.localScale = target.localScale;
        }


        //
        //Set arrow
        //
        internal void SetArrow (RectTransform target, float rotation)
        {
            Arrow.gameObject.SetActive (true);
           
            // Target rect in screen space; y is flipped below with Screen.height to get the centre
            // for Arrow.position.
            Rect space = target.ToScreenSpacePivot();

            Arrow.localEulerAngles = new Vector3(0, 0, rotation);
            // Direction for the rotation. The arrow moves out from the target's centre by half the
            // target's height plus half its own, e.g. heights 100 and 60 give 80.
            Vector2 vector = _Math.DegreeToVector2 (rotation);
            float positionX = space.center.x;
            float positionY = Screen.height - ((space.yMin + space.yMax) / 2);
            float space2center = (space.height / 2) + (Arrow.sizeDelta.y / 2);
            float arrowMoveX = vector.x * space2center;
            float arrowMoveY = vector.y * space2center;
            Arrow.position = new Vector2(positionX + arrowMoveX, positionY + arrowMoveY);


			// On desktop the box moves two more offsets along the same direction, so it sits three
			// offsets from the target centre.
			if (UI.Mode == _Mode.Desktop)
			{
            	Box.position = new Vector2(Arrow.position.x + (arrowMoveX * 2f), Arrow.position.y + (arrowMoveY * 2));
        	}
        }


        //
        //Set Area
        //
        internal void SetArea ()
        {
            Area.gameObject.SetActive (true);
        }


        //
        //Position
        //
        internal IEnumerator Position (Action action)
        {
        	// Loops until StopCoroutine. It yields before each call, so the first placement
        	// happens one frame after the coroutine starts.
        	while(true)
        	{
        		yield return null;
        		action();
        	}
        }


		internal override void RefreshLanguage ()
		{
			// On each language refresh both labels are upper-cased and set to the bold font.
			StartName.text = Language.System.Tutorial.ToUpper();
			StartName.font = Language.Bold;

			ResumeName.text = Language.System.Resume.ToUpper();
			ResumeName.font = Language.Bold;
		}


		//
		//Prepare
		//
		internal void OpenChoice ()
		{
			// The tutorial flag is set and saved before the choice appears, so it is stored even
			// if the player skips.
			Settings.Data.Tutorial = true;
			Settings.Save ();

			// Default clears any earlier step, hides the overlay and unlocks navigation. The
			// selection is then shown without a background and navigation is locked.
			Default ();
			Selection.SetActive (true);
			gameObject.SetActive (true);

			Background.gameObject.SetActive(false);
			UI.Navigation.Lock(0);

			RefreshLanguage ();
		}


		//
		//Start tutorial
		//
		public void StartTutorial ()
		{
			// Enters tutorial mode and plans the calendar again from empty, then opens step 2 with
			// no parent, so Refresh places the box by position.
			Instance.Data.Mode = Instance._Mode.Tutorial;

			Instance.Country.Calendar.RemoveAll();
			Instance.Country.Calendar.Plan();

			_Tutorial.Open (2, _Tutorial._Type.Tutorial, _Tutorial._Option.Fix, null);
			Selection.SetActive (false);
		}


		//
		//End tutorial
		//
		internal void EndTutorial ()
		{
			// Reached from Close on step 7. It goes back to random mode and saves the flag again.
			Instance.Data.Mode = Instance._Mode.Random;

			Settings.Data.Tutorial = true;
			Settings.Save ();
		}


		//
		//Skip Tutorial
		//
		public void SkipTutorial ()
		{
			// With no step set, Close goes straight to base.Close and Default. Default runs again
			// here even if Close returned early during a turn.
			Close ();
			Selection.SetActive (false);
			
			_Analytics.Add("tutorial_skip");
			Default ();
		}


		//
		//Pause button
		//
		public void PauseButton ()
		{
			Lib.UI.Game.ButtonPause();
		}

	
		//
		//Reset
		//
		internal void Reset ()
		{
			// Hides the arrow, button and area and stops any following coroutine. The pause copy,
			// box and text stay for the next step.
			Arrow.gameObject.SetActive(false);
			Button.gameObject.SetActive(false);
			Area.gameObject.SetActive (false);

            // Skipped when no coroutine is running; clearing the handle makes a repeated Reset do
            // nothing here.
            if (RPosition != null)
            {
                StopCoroutine(RPosition);
                RPosition = null;
            }
		}


		//
		//Default
		//
		internal void Default ()
		{
            // Full teardown after Reset: hides the overlay and pause copy, clears step and parent,
            // marks no tutorial as active and unlocks navigation.
            Reset();

			Background.gameObject.SetActive (false);
			Transform.gameObject.SetActive (false);

			Tutorial = null;
			Parent = null;
			Pause.gameObject.SetActive(false);

			_Tutorial.isActive = false;

			UI.Navigation.Unlock();
		}


        //
        //Close window
        //
        public override void Close ()
        {
        	// Ignored while Instance.RTurn is set, so the step and overlay stay in place.
        	if (Instance.RTurn != null)
        	{
        		return;
        	}


        	// The step's game action runs first; the tutorial moves on or closes only after it.
        	if (Tutorial != null)
        	{
	            switch (Tutorial.Data.ID)
	            {
	            	//TURN
	                case 5:
	                    Instance.Game.ButtonTurn ();
	                    break;


	                // Step 7 is the only case that ends tutorial mode here.
	                case 7:
	                    EndTutorial ();
	                    break;



	                //CALENDAR
					case 36:
	                    Instance.Game.ButtonCalendar();
	                    break;
	                    


	                //ACTIONS
	                case 38:
	                    Instance.Game.ButtonCalendar ();
	                    break;



	                //INTERVIEW - PREPARE
	                case 39:
	                    // Opens the third week of the selected year.
	                    Instance.Game.Calendar.Open (Instance.Game.Calendar.SelectedYear.Weeks [2]);
	                    break;
	                        


	                //INTERVIEW - PERSONS
	                case 40:
	                    Instance.Game.Calendar.currentWindow.PrepareInterview ();
	                    break;



	                //INTERVIEW - SELECT PERSON
	                case 41:
	                    ((UICalendarInterview)Instance.Game.Calendar.currentWindow.currentPage).OpenPersons ();
	                    break;



	                //INTERVIEW - SELECT MEMBER
	                case 42:
	                    ((UICalendarInterview)Instance.Game.Calendar.currentWindow.currentPage).Window.Windows[0].GetComponent<UIList>().Directory.GetChild(0).GetComponent<UIPersonBox> ().Action();
	                    break;



	                //INTERVIEW - MEDIA
	                case 43:
	                    ((UICalendarInterview)Instance.Game.Calendar.currentWindow.currentPage).OpenMedia ();
	                    break;



	                //INTERVIEW - SELECT MEDIA
	                case 44:
	                    ((UICalendarInterview)Instance.Game.Calendar.currentWindow.currentPage).Window.Windows[0].GetComponent<UIList>().Directory.GetChild(0).GetComponent<UIMediaBox> ().Action();
	                    break;



	                //INTERVIEW - CONFIRM
	                case 45:
	                    Instance.Game.Calendar.SelectedConfirm();
	                    break;



	                //INTERVIEW - TURN
	                case 46:
	                    Instance.Game.ButtonTurn();
	                    break;



	                //MISSION - PREPARE
	                case 48:
	                    // Opens the week of the highlighted first calendar element.
	                    Instance.Game.Calendar.Open (Instance.Game.Calendar.Simple.Elements [0].Week);
	                    break;


	                //MISSION - SELECT MISSION
	                case 49:
	                    ((UICalendarInterview)Instance.Game.Calendar.currentWindow.currentPage).OpenMissions ();
	                    break;


	                //MISSION - SELECT MEMBER
	                case 50:
	                    ((UICalendarInterview)Instance.Game.Calendar.currentWindow.currentPage).Window.Windows[0].GetComponent<UIList>().Directory.GetChild(0).GetComponent<UIMissionBox> ().Action();
	                    break;



	                //MISSION - CONFIRM
	                case 51:
	                    Instance.Game.Calendar.SelectedConfirm();
	                    break;
	            }




	            // With a next step, the highlights are reset and that step opens directly. The
	            // method returns before base.Close and Default, so the overlay stays up.
	            if (Tutorial.Data.Next)
				{
	            	Reset ();
	            	_Tutorial.Open (Tutorial.Data.Next.ID, _Tutorial._Type.Tutorial, _Tutorial._Option.Fix, null);
	            	return;
	        	}
	        }

	        // On the last step, or with no step: close the window, then clear all tutorial state.
	        base.Close ();
	        Default ();
        }
	}
}
