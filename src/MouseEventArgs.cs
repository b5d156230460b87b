using UnityEngine;

// Event arguments for events passing components or UI items
public class MouseEventArgs
{
   public Vector2 Point;
   public IGuiComponent Handler;

   public MouseEventArgs(Vector2 point)
   {
      Point = point;
      Handler = null;
   }
} // MouseEventArgs
