/*
 * Moves this object's local position, and optionally a second object's world position, from a
 * captured start along a delta over a timed window. StartSlide sets the window. Each frame, Update
 * samples a curve chosen by LerpMode into CurrentT, optionally flips it, applies it and reports it
 * through SlideEvent until the window ends. LockT freezes the position and blocks later StartSlide
 * calls, and CancelSlide plays a partial slide back.
 */
using UnityEngine;

public class MenuSlider : MonoBehaviour
{
   public enum LerpType
   {
      MaxAtHalf,
      MaxAtEnd
   };

   public SlideHandler SlideEvent;
   public GameObject OtherThingToSlide;
   /// <summary>
   /// Public, so it is serialized, but Awake overwrites it whenever OtherThingToSlide is set.
   /// </summary>
   public Vector3 _otherInitialPosition;

   // Flips the Lerp
   public bool Reverse
   {
      set;
      get;
   }

   // What shape do we want to Lerp into
   public LerpType LerpMode;

   public float OtherSlideMultiplier = 1.0f;
   [HideInInspector] public float CurrentT;

   private Vector3 _initialPosition;
   private Vector3 _deltaPosition;
   private float _startSlide;
   private float _endSlide;
   private bool _isSliding;
   private bool _locked;

   private void Awake()
   {
      _initialPosition = gameObject.transform.localPosition;
      if (OtherThingToSlide != null)
      {
         _otherInitialPosition = OtherThingToSlide.transform.position;
      }
   } // Awake


   // Update is called once per frame
   private void Update()
   {
      if (_isSliding)
      {
         // Unity is dumb, so we need a variable initialization value of some sort
         CurrentT = 0.0f;

         // Inside the window the curve picks the value. After it, MaxAtHalf settles at 0, MaxAtEnd
         // settles at 1, and sliding stops. Before it, both hold at 0.
         if ((Time.time >= _startSlide) && (Time.time <= _endSlide))
         {
            switch (LerpMode)
            {
               case LerpType.MaxAtHalf:
                  CurrentT = Geometry.GetLerpHalfwaySin(_startSlide, _endSlide, Time.time);
                  break;

               case LerpType.MaxAtEnd:
                  CurrentT = Geometry.GetLerpCos(_startSlide, _endSlide, Time.time);
                  break;

               default:
                  Debug.LogError("Intermediate state of Slider not set");
                  break;
            }
         }
         else if (Time.time > _endSlide)
         {
            switch (LerpMode)
            {
               case LerpType.MaxAtHalf:
                  CurrentT = 0.0f;
                  break;

               case LerpType.MaxAtEnd:
                  CurrentT = 1.0f;
                  break;

               default:
                  Debug.LogError("End state of Slider not set");
                  break;
            }
            _isSliding = false;
         }
         else if (Time.time < _startSlide)
         {
            switch (LerpMode)
            {
               case LerpType.MaxAtHalf:
                  CurrentT = 0.0f;
                  break;

               case LerpType.MaxAtEnd:
                  CurrentT = 0.0f;
                  break;

               default:
                  Debug.LogError("Start state of Slider not set");
                  break;
            }
         }

         // The flip is applied after the end value is picked, so a reversed MaxAtEnd slide
         // finishes at 0, back at the start position.
         if (Reverse)
         {
            CurrentT = 1.0f - CurrentT;
         }

         ApplyCurrentT();

         if (SlideEvent != null)
         {
            // This also fires on the final frame, with the settled value.
            SlideEvent(CurrentT);
         }
      }
   }

   private void ApplyCurrentT()
   {
      // This object moves in local space and the other in world space, scaled by
      // OtherSlideMultiplier. For example, CurrentT 0.5, delta (0,-0.7,0) and multiplier 2 move
      // the other object by (0,-0.7,0).
      gameObject.transform.localPosition = _initialPosition + CurrentT*_deltaPosition;
      if (OtherThingToSlide != null)
      {
         OtherThingToSlide.transform.position = _otherInitialPosition + CurrentT*_deltaPosition*OtherSlideMultiplier;
      }
   }

   // Lock the Slider at a certain point
   public void LockT(float t)
   {
      CurrentT = t;
      ApplyCurrentT();
      _isSliding = false;
      // _locked is never cleared in this class, so every later StartSlide is ignored.
      _locked = true;
   } // LockT


   // Start the slide forward
   public void StartSlide(float seconds, Vector3 deltaPos)
   {
      if (!_locked)
      {
         _deltaPosition = deltaPos;
         _startSlide = Time.time;
         _endSlide = Time.time + seconds;
         _isSliding = true;
      }
   } // StartSlide


   /// <summary>
   /// Shifts the window so the slide runs back from where it stopped. With CurrentT 0.25 and
   /// seconds 2, start becomes now-1.5 and end now+0.5, so 1.5 of 2 seconds count as elapsed. It
   /// does nothing at CurrentT 0, ignores _locked, and leaves Reverse set afterwards.
   /// </summary>
   public void CancelSlide(float seconds)
   {
      if (CurrentT != 0.0f)
      {
         _startSlide = Time.time - (1.0f - CurrentT)*seconds;
         _endSlide = Time.time + (CurrentT)*seconds;
         Reverse = true;
         _isSliding = true;
      }
   } // CancelSlide

   public void SetStart()
   {
      SetStart(Vector3.zero);
   }

   public void SetStart(Vector3 startDelta)
   {
      transform.localPosition += startDelta;
      // Rebasing here makes CurrentT 0 map to the shifted position for later slides.
      _initialPosition = transform.localPosition;
      if (OtherThingToSlide != null)
      {
         OtherThingToSlide.transform.position += startDelta*OtherSlideMultiplier;
         _otherInitialPosition = OtherThingToSlide.transform.position;
      }
   }
} // MenuSlider
