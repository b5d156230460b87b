using UnityEngine;

// Unity's mouse events are intentionally kind of piecemeal: they don't declaratively
// attach themselves to visual objects. That's a nice statement in separation of
// visual behavior from response-to-press, but we don't care about that, and
// instead would prefer that the visual representation on something take a single
// chunk of our code. Put it in front, and its visual response itself to our code.
//
// In the .cs for an item, one just adds delegates to MouseDown, MouseMove, etc., and
// that's it.

// This class is the global dispatcher that ties the raw Unity events we can
// detect with our new dispatch events that allow GUI objects to take responsibility
// for their responses.
class MouseEvents : MonoBehaviour
{
#region Interface

   public static event MouseEvent GuiMouseTargetEvent;

   public static event MouseEvent GuiMouseDownEvent;
   public static event MouseEvent GuiMousePointEvent;
   public static event MouseEvent GuiMouseUpEvent;

   public static event MouseEvent NonGuiMouseDownEvent;
   public static event MouseEvent NonGuiMousePointEvent;
   public static event MouseEvent NonGuiMouseUpEvent;

   public static event MouseEvent RightMouseTargetEvent;

   public static event MouseEvent RightMouseDownEvent;
   public static event MouseEvent RightMousePointEvent;
   public static event MouseEvent RightMouseUpEvent;

   public static event PinchHandler PinchEvent;
   public static event PinchBeginEnd PinchBeginEvent;
   public static event PinchBeginEnd PinchEndEvent;

#endregion

#region Implementation details
   private static MouseEvents TheMouseEvents;
   
   // The following values are only valid while the mouse is pressed.
   private bool _guiHandling;      // True if the GUI is currently handling things for the left mouse button
   private bool _wasPinching;      // True if another finger was present to pinch-zoom

   private Vector2 _previousPosition; // where it was last frame

   private bool _leftDown;
   private bool _rightDown;

   private IGuiComponent _leftClickHandler;
   private IGuiComponent _rightClickHandler;

   private void Awake()
   {
      if (TheMouseEvents == null)
      {
         TheMouseEvents = this;
      }
      else
      {
         Debug.Log("Multiple MouseEvents objects!");
      }

      Debug.Log("========== Current level is " + Application.loadedLevel + ": " + Application.loadedLevelName + " ==========");
   }

   private void Update()
   {
      if (TheMouseEvents != this)
      {
         return;
      }

      // Figure out what the NEXT state is first, then actually do transitions below.
      int whichButton = -1;
      EventType next = EventType.Ignore;
      if (Input.GetMouseButtonDown(0) || ((Input.touchCount == 1) && (Input.GetTouch(0).phase == TouchPhase.Began)))
      {
         whichButton = 0;
         next = EventType.MouseDown;
      }

      if (Input.GetMouseButtonDown(1) || ((Input.touchCount == 2) && (Input.GetTouch(1).phase == TouchPhase.Began)))
      {
         whichButton = 1;
         next = EventType.MouseDown;
      }

      if (Input.GetMouseButtonUp(0) || ((Input.touchCount == 1) && (Input.GetTouch(0).phase == TouchPhase.Ended)))
      {
         whichButton = 0;
         next = EventType.MouseUp;
      }

      if (Input.GetMouseButtonUp(1) || ((Input.touchCount == 2) && (Input.GetTouch(1).phase == TouchPhase.Ended)))
      {
         whichButton = 1;
         next = EventType.MouseUp;
      }
      var zoom = 1.0f; // zoom factor for two-finger pinching
      // The scroll direction when scrolling middle axis up
      var delta = Input.GetAxis("Mouse ScrollWheel") + Input.GetAxisRaw("Vertical")*0.05f;
      bool isPinching = false;

      if (delta != 0.0f)
      {
         // Convert away from Unity's weird steps
         zoom = Mathf.Pow(0.5f, -delta);
         isPinching = true;
      }

      if (Input.touchCount == 2)
      {
         isPinching = true;
         if ((Input.GetTouch(0).phase == TouchPhase.Moved) ||
             (Input.GetTouch(1).phase == TouchPhase.Moved))
         {
            // Store both touches.
            Touch touch0 = Input.GetTouch(0);
            Touch touch1 = Input.GetTouch(1);

            // The current position of each touch.
            Vector2 touch0Pos = touch0.position;
            Vector2 touch1Pos = touch1.position;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            Vector2 thisFrame = touch0Pos - touch1Pos;
            Vector2 oldTouchMinusDelta = thisFrame - touch0.deltaPosition + touch1.deltaPosition;

            if (oldTouchMinusDelta.magnitude != 0.0f)
            {
               zoom = thisFrame.magnitude/oldTouchMinusDelta.magnitude;
            }
         }
      }

      // If we went from not pinchng to pinching, this is a new pinch
      if (isPinching && !_wasPinching && (PinchBeginEvent != null))
      {
         PinchBeginEvent();
      }

      if (isPinching && (PinchEvent != null))
      {
         PinchEvent(zoom);
      }

      // Handle pinch end events
      if (_wasPinching && !isPinching && (PinchEndEvent != null))
      {
         PinchEndEvent();
      }

      _wasPinching = isPinching;

      // If we're pinching, just ignore the other events
      if (isPinching)
      {
         return;
      }

      Vector2 position = Input.mousePosition;

      if (next == EventType.MouseDown)
      {
         if (whichButton == 0)
         {
            DoStrokeBeginEvent(position);
            _leftDown = true;
         }

         if (whichButton == 1)
         {
            DoRightButtonDownEvent(position);
            _rightDown = true;
         }
      }

      if (_rightDown || _leftDown)
      {
         if (_previousPosition != position) // just treat this like an input change
         {
            if (_leftDown)
            {
               DoStrokeMoveEvent(position);
            }

            if (_rightDown)
            {
               DoRightPointEvent(position);
            }

            _previousPosition = position;
         }
      }

      if (next == EventType.MouseUp)
      {
         if (whichButton == 0)
         {
            DoStrokeEndEvent(position);
            _leftDown = false;
         }

         if (whichButton == 1)
         {
            DoRightButtonUpEvent(position);
            _rightDown = false;
         }

         _previousPosition = new Vector2(-1, -1);
      }
   } // Update


   private void DoStrokeBeginEvent(Vector2 position)
   {
      try
      {
         _guiHandling = false;
         MouseEventArgs args = new MouseEventArgs(position);

         // From the point of the mouse, who is being clicked on
         if (GuiMouseTargetEvent != null)
         {
            GuiMouseTargetEvent(args);
         }

         // Remember which gets the remaining click events
         _leftClickHandler = args.Handler;
         if (GuiMouseDownEvent != null)
         {
            GuiMouseDownEvent(args);
         }

         _guiHandling = args.Handler != null; // MouseEventArgs is an object, and passed by reference
         if (!_guiHandling && (NonGuiMouseDownEvent != null))
         {
            NonGuiMouseDownEvent(args);
         }
      }
      catch (System.Exception ex)
      {
         Debug.LogError("Stroke begin event error: " + ex);
      }
   } // DoStrokeBeginEvent


   // The mouse moved while down. If they press into
   // a component, nothing else sees the click.
   private void DoStrokeMoveEvent(Vector2 position)
   {
      try
      {
         MouseEventArgs args = new MouseEventArgs(position);
         args.Handler = _leftClickHandler;

         if (_guiHandling)
         {
            if (GuiMousePointEvent != null)
            {
               GuiMousePointEvent(args);
            }
         }
         else if (NonGuiMousePointEvent != null)
         {
            NonGuiMousePointEvent(args);
         }
      }
      catch (System.Exception ex)
      {
         Debug.LogError("Stroke move event error: " + ex);
      }
   } // DoStrokeMoveEvent


   // The user stopped pressing the mouse down
   private void DoStrokeEndEvent(Vector2 position)
   {
      try
      {
         MouseEventArgs args = new MouseEventArgs(position);
         args.Handler = _leftClickHandler;

         if (_guiHandling)
         {
            if (GuiMouseUpEvent != null)
            {
               GuiMouseUpEvent(args);
            }
         }
         else if (NonGuiMouseUpEvent != null)
         {
            NonGuiMouseUpEvent(args);
         }
      }
      catch (System.Exception ex)
      {
         Debug.LogError("Stroke end event error: " + ex);
      }
   } // DoStrokeEndEvent


   private void DoRightButtonDownEvent(Vector2 position)
   {
      try
      {
         MouseEventArgs args = new MouseEventArgs(position);

         // From the point of the mouse, who is being clicked on
         if (RightMouseTargetEvent != null)
         {
            RightMouseTargetEvent(args);
         }

         // Remember which gets the remaining click events
         _rightClickHandler = args.Handler;
         if (RightMouseDownEvent != null)
         {
            RightMouseDownEvent(args);
         }
      }
      catch (System.Exception ex)
      {
         Debug.LogError("Stroke begin event error: " + ex);
      }
   } // DoRightButtonDownEvent


   // The mouse moved while down. If they press into
   // a component, nothing else sees the click.
   private void DoRightPointEvent(Vector2 position)
   {
      try
      {
         MouseEventArgs args = new MouseEventArgs(position);
         args.Handler = _rightClickHandler;
         if (RightMousePointEvent != null)
         {
            RightMousePointEvent(args);
         }
      }
      catch (System.Exception ex)
      {
         Debug.LogError("Right stroke point event error: " + ex);
      }
   } // DoRightPointEvent


   // The user stopped pressing the mouse down
   private void DoRightButtonUpEvent(Vector2 position)
   {
      try
      {
         MouseEventArgs args = new MouseEventArgs(position);
         args.Handler = _rightClickHandler;

         if (RightMouseUpEvent != null)
         {
            RightMouseUpEvent(args);
         }
      }
      catch (System.Exception ex)
      {
         Debug.LogError("Right stroke end event error: " + ex);
      }
   } // DoRightButtonUpEvent
#endregion
} // MouseEvents
