using UnityEngine;
using System.Collections.Generic;

// A menu in the game, that takes care of making sure other
// menus don't confuse us.
public class Menu : MonoBehaviour
{
   // Keep track of the scale at which we happen to be running,
   // that we can restore it after a pause.
   protected static Stack<float> _timeScales = new Stack<float>();

   public GameObject[] ThingsToDisable;

   protected List<GameObject> _toEnable = new List<GameObject>();

   protected void DisableConflictingThings()
   {
      _toEnable = new List<GameObject>();
      foreach (var go in ThingsToDisable)
      {
         if (go != null)
         {
            var family = go.GetFamilyOfGameObjects();
            foreach (var g in family)
            {
               if (g.active)
               {
                  _toEnable.Add(g);
                  Debug.Log("Disabling " + g.name);
                  g.active = false;
               }
            }
         }
      }
   } // DisableConflictingThings


   protected void EnableConflictingThings()
   {
      foreach (var go in _toEnable)
      {
         if (go != null)
         {
            if (go.active == false)
               go.active = true;
         }
      }
   }
} // Menu
