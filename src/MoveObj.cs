/*
 * Lets the user drag level-editor objects across a cell grid with EasyTouch swipe gestures, check
 * each drop against per-type placement rules, and keep the shared occupancy array
 * gLevelEditor.levelobjarray in step with the scene. On_SwipeStart picks the object under the
 * finger and clears its cells through SetObjInArray with delete set to true. On_Swipe makes the
 * object follow the finger and has ChangeGridColor tint the hovered tile green or red. On_SwipeEnd
 * either hands the object to CheckAndAdd, which validates, registers, snaps or destroys it, or
 * handles an off-grid drop directly. GTemp, dragstart and startPos carry one drag across the three
 * handlers and are cleared together when a drag ends normally.
 */
using UnityEngine;

using System;

/// <summary>
/// Needs scene objects named LevelEditorManager (carrying LevelEditorManager and LevelEditorUI) and
/// Grid, because OnEnable, the swipe handlers and Reset look them up by name; a missing one throws
/// when its component is requested.
/// </summary>
public class MoveObj : MonoBehaviour {
    //Inspector Property
    [HideInInspector]
    public bool dragstart;

    //Start Position
    private Vector3 startPos;
    /// <summary>
    /// World position of the grid tile the object was dropped on, taken from the tile in
    /// On_SwipeEnd before CheckAndAdd runs; DefalutObjectFloor and CheckObjcets turn it back into a
    /// cell index with a temporary marker object.
    /// </summary>
    private Vector3 Endpos;
    /// <summary>
    /// Cached in OnEnable. Its gridobjarray holds the visible tile for each cell and its
    /// levelobjarray holds the object occupying each cell, which every rule check reads and
    /// DeleteAndSet and DeleteParentObjects write.
    /// </summary>
    private LevelEditorManager gLevelEditor;
    /// <summary>
    /// GTemp is the object currently being dragged, or null between drags; On_SwipeStart only picks
    /// a new object while it is null, and DeleteParentObjects compares against it so the object in
    /// hand keeps its cells.
    /// </summary>
    [HideInInspector]
    public GameObject GTemp;
    /// <summary>
    /// Grid is the normal tile texture that Reset puts back on every tile; Grid_v is the texture
    /// both highlight colors use.
    /// </summary>
    private Texture Grid;
    private Texture Grid_v;


    /// <summary>
    /// Turns off multi-touch so a single finger drives each drag, caches the manager, subscribes
    /// the three swipe handlers and loads both tile textures from Resources (a missing resource
    /// leaves the field null through the as cast). OnDisable removes the same three handlers, so
    /// each enabled instance holds one subscription per event.
    /// </summary>
    void  OnEnable (){
        Input.multiTouchEnabled = false;
        gLevelEditor = GameObject.Find ("LevelEditorManager").GetComponent<LevelEditorManager>();
        dragstart = false;
        EasyTouch.On_SwipeStart += On_SwipeStart;
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
        Grid = Resources.Load("Grid/Grid") as Texture;
        Grid_v = Resources.Load("Grid/Grid_v") as Texture;
    }

     void  OnDisable (){
        EasyTouch.On_SwipeStart-=On_SwipeStart;
        EasyTouch.On_Swipe-=On_Swipe;
        EasyTouch.On_SwipeEnd-=On_SwipeEnd;
    }
   
    /// <summary>
    /// Starts a drag. StartCMDrag on LevelEditorUI is called on every swipe start, even when
    /// nothing ends up being picked or a drag is already in progress. Objects tagged Grid are
    /// skipped, so a swipe over an empty tile picks nothing.
    /// </summary>
    void  On_SwipeStart ( Gesture g   ){
        GameObject.Find("LevelEditorManager").GetComponent<LevelEditorUI>().StartCMDrag();
        if (GTemp == null)
        {
            GameObject tempObj = EasyTouch.GetCurrentPickedObject(g.fingerIndex);
            if (tempObj != null && tempObj.tag != "Grid")
            {
                // The object whose position maps to cell (4,0) can never be picked up. The same
                // cell is kept out of placements elsewhere: DefalutPortal rejects footprints
                // touching column 4 on row 0, and DefalutObject rejects cell (4,1).
                if (Getarrayindex(tempObj).X == 4)
                {
                    if (Getarrayindex(tempObj).Y == 0)
                    {
                        return;
                    }
                }
                // Camera movement is switched off so the swipe moves the object rather than the
                // view; On_SwipeEnd switches it back on for every swipe end.
                Camera.main.GetComponent<CameraMovement>().enabled = false;
                // The object's cells are cleared before the drag, so the rule checks during the
                // drag and at the drop do not find the object itself in its old cells. With delete
                // true, DeleteAndSet only nulls entries and destroys nothing.
                SetObjInArray(tempObj, true);
                print("DELETE " + tempObj);
                GTemp = tempObj;
                getobj(GTemp);
                // startPos lets rejected drops of some types be put back where they began, and
                // lets DefalutObjectFloor, DefaultObjectFloorCM and CheckObjcets find the cell of
                // origin.
                startPos = GTemp.transform.position;
                dragstart = true;
                SoundManager.soundManagerObject.EditorMoveObject();
            }
        }
        
    }

   /// <summary>
   /// Runs on every swipe frame but acts only during an active drag. It moves the object to the
   /// touch point that EasyTouch converts to world space with the argument 15, then recolors the
   /// tile now under it.
   /// </summary>
   void  On_Swipe ( Gesture gesture   ){
        if (dragstart && GTemp != null)
        {
            GTemp.transform.position = gesture.GetTouchToWordlPoint(15f);
            ChangeGridColor(GTemp);
        }
    }

     /// <summary>
     /// Ends a drag. The camera is re-enabled before any other check, so it comes back even when no
     /// object was being dragged.
     /// </summary>
     void On_SwipeEnd ( Gesture g   ){
     
        Camera.main.GetComponent<CameraMovement>().enabled = true;
        if (dragstart && GTemp != null)
        {
            
            // getobj returns null when the object's cell lies outside columns 0 to Widthnumber or
            // rows 0 to 7. That null is what marks an off-grid drop here.
            GameObject hit=getobj (GTemp);
            if(hit==null)
            {
                // A code monster dropped off the grid tells LevelEditorUI with true and the
                // monster's currcodemonster text; CheckAndAdd makes the same call with false when
                // a code monster is placed.
                if (GTemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CodeMonsters)
                {
                    GameObject.Find("LevelEditorManager").GetComponent<LevelEditorUI>().CodeMonsterDragEndObj(true, GTemp.GetComponent<ObjectManager>().currcodemonster.ToString());
                }
                // Checkpoints, portals, terminals and terminal parents dropped off the grid are
                // not deleted. They go back to startPos, are registered again in their old cells,
                // and the drag state is cleared. Any other type is destroyed, and grouped child
                // types take their whole parent group with them.
                if (GTemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CheckPoint || GTemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Portal || GTemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Terminal || GTemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.TerminalParent)
                {
                    GTemp.transform.position = startPos;
                    SetObjInArray(GTemp);
                    Reset();
                    GTemp = null;
                    dragstart = false;
                    startPos = Vector3.zero;
                }
                else
                {
                    // In this destroy path the drag fields are not reset. Unity's overloaded
                    // equality makes the destroyed GTemp compare equal to null once the deferred
                    // Destroy has run, which lets a later swipe start pick a new object.
                    if (checkotherparentsObjects(GTemp))
                        Destroy(GTemp.transform.parent.gameObject);
                    else
                        Destroy(GTemp);
                }
                return;
            }
            
            // On-grid drop: the tile's position is stored as Endpos before CheckAndAdd, because
            // the floor and object checks that CheckAndAdd calls read it.
            Endpos = hit.transform.position;
            CheckAndAdd(GTemp);  

            // Reset removes the last highlight, and the three drag fields are cleared together so
            // the next swipe start can pick again.
            Reset();
            GTemp = null;
            dragstart = false;
            startPos = Vector3.zero;


        }
    }




    /// <summary>
    /// Turns a world position into a cell index on a grid of 3-unit cells: X = round((x + 17) / 3),
    /// Y = round((y + 5) / 3). For example x = -5, y = 4 gives X = 12/3 = 4 and Y = 9/3 = 3. A Y
    /// equal to heightnumber is pulled down one row, and a negative Y becomes 0 (y = -8 gives -1,
    /// then 0). X is never clamped, so callers must range-check it before indexing. Static so other
    /// classes can use the same mapping.
    /// </summary>
    public static arrayindex Getarrayindex(GameObject GTemp)
    {
        arrayindex tempindex;
        tempindex.X = Mathf.RoundToInt((GTemp.transform.position.x + 17) / 3);
        tempindex.Y = Mathf.RoundToInt((GTemp.transform.position.y + 5) / 3);

        if (tempindex.Y == LevelEditorManager.heightnumber)
            tempindex.Y = tempindex.Y - 1;
        if (tempindex.Y < 0)
            tempindex.Y = 0;

        return tempindex;
    }

    /// <summary>
    /// Returns the grid tile under the object from gridobjarray, or null when the cell is outside
    /// columns 0 to Widthnumber or rows 0 to 7. The row limit here is fixed at 8 rows instead of
    /// using heightnumber.
    /// </summary>
    GameObject getobj(GameObject gtemp)
    {
      int x=  Getarrayindex(gtemp).X;
      int y=Getarrayindex(gtemp).Y;
       // Bounded to 8 rows and to the level's columns.
       if (x>=0 && y>=0 && y<8 && x < LevelEditorManager.Widthnumber + 1)
       {
           y = Mathf.Clamp(y, 0, 7);
           return gLevelEditor.gridobjarray[x, y];
        }
       else
       {
      
           return null;
       }

        
    }


    /// <summary>
    /// Shows the drop preview. Reset first returns every tile to normal, so only the hovered tile
    /// stays tinted. That tile is then painted green or red using per-type rules that follow those
    /// CheckAndAdd applies on drop; Terminal and SwitchTerminal also need CheckForSwitch here.
    /// Out-of-range cells, and types not listed below, leave every tile reset.
    /// </summary>
    void ChangeGridColor(GameObject gtemp)
    {
        int x = Getarrayindex(gtemp).X;
        int y = Getarrayindex(gtemp).Y;
       
       if (x >= 0 && y >= 0 && y < LevelEditorManager.heightnumber + 1 && x < LevelEditorManager.Widthnumber + 1)
       {
           GameObject temp = gLevelEditor.gridobjarray[x, y];
           Reset();
           if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Floor)
           {
               // Floors fit only on rows 0, 3 and 6. For example Y = 3 goes on to the
               // DefalutPortal check, while Y = 4 is red whatever else is nearby.
               if (y == 0 || y == 3 || y == 6)
               {
                   if (DefalutPortal(gtemp))
                   {
                       ChangeColorToGreen(temp);
                   }
                   else
                   {
                       ChangeColorToRed(temp);
                   }
               }
               else
               {
                   ChangeColorToRed(temp);
               }
               
           }
           else if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Obstacle) || (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Portal) || (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchVertical) || (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchHorizontal) || (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CheckPoint) 
                || (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchLight) || (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CodeMonsters)
                || (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchJumpPad) || (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchRotate))
           {
               // Standing objects need a floor directly below (checkfloor) and a target cell that
               // does not already hold a portal, terminal, switch terminal, code monster or
               // checkpoint (DefalutObject).
               if ((checkfloor(gtemp)) && (DefalutObject(gtemp)))
               {
                   ChangeColorToGreen(temp);
               }
               else
               {
                   ChangeColorToRed(temp);
               }
               }
           else if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Terminal) || (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchTerminal))
           {
               // Terminals and switch terminals also have to pass CheckForSwitch, which compares
               // their cell with the cell of their group's first child.
               if ((checkfloor(gtemp)) && (CheckForSwitch(gtemp)) && DefalutObject(gtemp))
               {
                   ChangeColorToGreen(temp);
               }
               else
               {
                   ChangeColorToRed(temp);
               }
           }

               else if((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.TerminalParent)){
               // A terminal parent needs a floor directly below it and a floor below and one
               // column to the left (checklastobject).
               if ((checkfloor(gtemp)) && (checklastobject(gtemp)))
               {
                   ChangeColorToGreen(temp);
               }
               else
               {
                   ChangeColorToRed(temp);
               }
           }
           else
           if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.JumpPad))
           {
               // Jump pad children are limited to rows 0 and 3, then checked against their
               // sibling's cell and the DefalutPortal footprint rules.
               if (y==0 || y == 3)
               {
                   if ((CheckForSwitch(gtemp)) && DefalutPortal(gtemp))
                   {
                       ChangeColorToGreen(temp);
                   }
                   else
                   {
                       ChangeColorToRed(temp);
                   }
               }
               else
               {
                   ChangeColorToRed(temp);
               }
              
          }
               
               else
                if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.JumpPadParent))
                {
                    // A jump pad parent needs a floor one column to its left on row 0 or 3
                    // (CheckForJumpPad) and a footprint clear of blocking types.
                    if ((CheckForJumpPad(gtemp)) && DefalutPortal(gtemp))
                    {
                        ChangeColorToGreen(temp);
                    }
                    else
                    {
                        ChangeColorToRed(temp);
                    }
                }
            
           
           else
                    if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.RotateParent))
                    {
                        if ((CheckForRotate(gtemp)) && DefalutPortal(gtemp))
                        {
                            ChangeColorToGreen(temp);
                        }
                        else
                        {
                            ChangeColorToRed(temp);
                        }
                    }
           else
               
                        if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate) ||
                            (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate2x) ||
                            (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate3x))
                        {
                            // Rotators, like floors and horizontal movers, take rows 0, 3 and 6.
                            if (y == 0 || y == 3 || y == 6)
                            {
                                if ((CheckForSwitch(gtemp)) && DefalutPortal(gtemp))
                                {
                                    ChangeColorToGreen(temp);
                                }
                                else
                                {
                                    ChangeColorToRed(temp);
                                }
                            }
                        else
                        {
                            ChangeColorToRed(temp);
                        }
                        }
           else
                            if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMoverParent1X))
                            {
                                if ((CheckForVertical1X(gtemp)) && DefalutPortal(gtemp))
                                {
                                    ChangeColorToGreen(temp);
                                }
                                else
                                {
                                    ChangeColorToRed(temp);
                                }
                            }
           else
               
                                if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMover1X))
                                {
                                    // A 1X vertical mover covers its row and the three above (see
                                    // SetObjInArray), so from row 3 it spans rows 3 to 6; only
                                    // rows 0 and 3 are accepted.
                                    if (y == 0 || y == 3)
                                    {
                                        if ((CheckForSwitch(gtemp)) && DefalutPortal(gtemp))
                                        {
                                            ChangeColorToGreen(temp);
                                        }
                                        else
                                        {
                                            ChangeColorToRed(temp);
                                        }
                                    }
                                    else
                                    {
                                        ChangeColorToRed(temp);
                                    }
                                }
           else
                                    if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMoverParent2X))
                                    {
                                        if ((CheckForVertical2X(gtemp)) && DefalutPortal(gtemp))
                                        {
                                            ChangeColorToGreen(temp);
                                        }
                                        else
                                        {
                                            ChangeColorToRed(temp);
                                        }
                                    }
           else
               
                                        if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMover2X))
                                        {
                                            // A 2X vertical mover covers seven rows, so only row 0
                                            // is accepted and it spans rows 0 to 6.
                                            if (y == 0)
                                            {
                                                if ((CheckForSwitch(gtemp)) && DefalutPortal(gtemp))
                                                {
                                                    ChangeColorToGreen(temp);

                                                }
                                                else
                                                {
                                                    ChangeColorToRed(temp);
                                                }


                                            }
                                            else
                                            {
                                                ChangeColorToRed(temp);
                                            }
                                        }
           else
                                        
                                        if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMoverParent))
                                        {
                                            // The horizontal mover parent needs a floor at the
                                            // column its first child takes (see
                                            // CheckForHorizontal) and a footprint clear of
                                            // blocking types.
                                            if ((CheckForHorizontal(gtemp)) && DefalutPortal(gtemp))
                                            {
                                                ChangeColorToGreen(temp);
                                            }
                                            else
                                            {
                                                ChangeColorToRed(temp);
                                            }
                                        }

           else
                                        
               
                if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover1X) || (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover2X) || (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover3X))
                {
                    if (y == 0 || y == 3 || y==6)
                    {
                        if ((CheckForSwitch(gtemp)) && DefalutPortal(gtemp))
                        {
                            ChangeColorToGreen(temp);
                        }
                        else
                        {
                            ChangeColorToRed(temp);
                        }
                    }
                    else
                    {
                        ChangeColorToRed(temp);
                    }
                }
                
           
                
                else
                                if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.LightAreaParent))
                                {
                                    // The light area parent needs a floor below the cell three
                                    // columns to its left, where its first child is registered.
                                    if ((CheckForLightAreaP(gtemp)) && DefalutPortal(gtemp))
                                    {
                                        ChangeColorToGreen(temp);
                                    }
                                    else
                                    {
                                        ChangeColorToRed(temp);
                                    }
                                }
           else
               
                                if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.LightArea))
                                {
                                    // A light area child is checked only for a blocked target
                                    // cell, with no floor requirement.
                                    if (DefalutObject(gtemp))
                                    {
                                        ChangeColorToGreen(temp);
                                    }
                                    else
                                    {
                                        ChangeColorToRed(temp);
                                    }
                                }




       }
       else
       {
           Reset();
       }
    }


    /// <summary>
    /// Paints the tile semi-transparent green (alpha 0.4) with the Grid_v texture. Reading
    /// renderer.material gives that renderer its own material instance, so only this tile changes.
    /// </summary>
    public void ChangeColorToGreen(GameObject gtemp)
    {
        gtemp.GetComponent<MeshRenderer>().material.color = new Color(0, 1,0, 0.4f);
        gtemp.GetComponent<MeshRenderer>().material.mainTexture = Grid_v;
    }
    /// <summary>
    /// Same as ChangeColorToGreen but red; the two differ only in color.
    /// </summary>
    public void ChangeColorToRed(GameObject gtemp)
    {
        
        gtemp.GetComponent<MeshRenderer>().material.color = new Color(1,0, 0, 0.4f);
        gtemp.GetComponent<MeshRenderer>().material.mainTexture = Grid_v;
    }

    /// <summary>
    /// Validates a dropped object at its current cell and then registers it in the occupancy array,
    /// sends it back to startPos, or destroys it or its parent group. The destroyed flag records a
    /// destroy so the final snap is skipped. The in-range test takes columns 0 to Widthnumber and
    /// rows 0 to heightnumber.
    /// </summary>
    public void CheckAndAdd(GameObject gtemp)
    {
        int x = Getarrayindex(gtemp).X;
        int y = Getarrayindex(gtemp).Y;
        print("KAI: " + x + " " + y);
         if (x >= 0 && y >= 0 && y < LevelEditorManager.heightnumber + 1 && x < LevelEditorManager.Widthnumber + 1)
        {
            bool destroyed = false;
            // Floor drops run CheckForFloor, which only logs, and CheckObjcets. If the floor moved
            // to another cell, CheckObjcets destroys what stood on the cell above its origin. It
            // runs even when the floor itself is then destroyed for a bad row or a blocked
            // footprint, so objects resting on the old spot go as well.
            if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Floor)
            {
                if (y == 0 || y == 3 || y == 6)
                {
                    if (DefalutPortal(gtemp))
                    {
                        print("KAIFLOOR ");
                        CheckForFloor(gtemp);
                        CheckObjcets();
                        AddObjectinlist(gtemp);
                    }
                    else
                    {
                        CheckForFloor(gtemp);
                        CheckObjcets();
                        Destroy(gtemp);
                        destroyed = true;
                    }
                }
                else
                {
                    CheckForFloor(gtemp);
                    CheckObjcets();
                    Destroy(gtemp);
                    destroyed = true;
                }
            }
            else if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Obstacle))
            {
                // Obstacles need a floor below and an unblocked cell. Otherwise they are
                // destroyed, not sent back.
                if ((checkfloor(gtemp)) && DefalutObject(gtemp))
                {
                    AddObjectinlist(gtemp);
                }
                else
                {
                    Destroy(gtemp);
                    destroyed = true;
                }
            }
            else if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Terminal) ||
                (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Portal) ||
                (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchTerminal) ||
                (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CheckPoint) ||
                (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CodeMonsters))
            {
                // Portals, terminals, switch terminals, checkpoints and code monsters that pass go
                // through DefalutObjectFloor, which changes the layer of the floors under the
                // origin and destination cells, and are then registered. A placed code monster
                // clears FirstTimeCodeMonster and reports false to LevelEditorUI.
                if ((checkfloor(gtemp)) && DefalutObject(gtemp))
                {
                    if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CodeMonsters)
                    {
                        Debug.Log("Come here1");
                        LevelEditorUI.FirstTimeCodeMonster = false;
                        GameObject.Find("LevelEditorManager").GetComponent<LevelEditorUI>().CodeMonsterDragEndObj(false, gtemp.GetComponent<ObjectManager>().currcodemonster.ToString());
                    }

                    DefalutObjectFloor();
                    AddObjectinlist(gtemp);
                }
                else
                {
                    // A rejected code monster is destroyed. Its origin floor's layer is reset
                    // first, and LevelEditorUI is told true. The other types in this group go back
                    // to startPos and are registered there; they are not marked destroyed, so the
                    // final snap lands them on their origin tile.
                    if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CodeMonsters)
                    {
                        Debug.Log("Come here2");
                        DefaultObjectFloorCM();
                        GameObject.Find("LevelEditorManager").GetComponent<LevelEditorUI>().CodeMonsterDragEndObj(true, gtemp.GetComponent<ObjectManager>().currcodemonster.ToString());
                        Destroy(gtemp);
                        destroyed = true;
                       LevelEditorUI.FirstTimeCodeMonster = false;
                    }
                    else
                    {
                        gtemp.transform.position = startPos;
                        SetObjInArray(gtemp);
                    }
                }
            }
                else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.TerminalParent)
                {

                    // After a terminal parent is registered, its root collider is turned off and
                    // its children's colliders are turned on, so later touches pick the children.
                    // GetComponentsInChildren includes the root itself, which the transform
                    // comparison leaves off. Children tagged Terminal that have no ObjectManager
                    // are turned off again.
                    if ((checkfloor(gtemp)) && (checklastobject(gtemp)))
                    {
                        AddObjectinlist(gtemp);
                        gtemp.GetComponent<BoxCollider>().enabled = false;
                        BoxCollider[] col = gtemp.GetComponentsInChildren<BoxCollider>();
                        foreach (BoxCollider one in col)
                        {
                            if (one.transform != gtemp.transform)
                            {
                                one.enabled = true;
                            }
                            if (one.CompareTag("Terminal") && one.GetComponent<ObjectManager>()==null)
                            {
                                one.enabled = false;
                            }
                        }
                    }
                    else
                    {
                        Debug.Log("COME TO GOOD PARENT");
                        Destroy(gtemp);
                        destroyed = true;
                    }
                }
            else
                   
                if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.JumpPadParent)
                {

                    // For a jump pad parent, CheckaboveJumpPad clears the cell above it before
                    // AddObjectinlist writes the group's cells, so the new entries are not removed
                    // afterwards. Child colliders tagged jumpPad stay disabled.
                    if ((CheckForJumpPad(gtemp)) && DefalutPortal(gtemp))
                    {

                        CheckaboveJumpPad(gtemp);
                        CheckForFloor(gtemp);
                        AddObjectinlist(gtemp);
                        gtemp.GetComponent<BoxCollider>().enabled = false;
                        BoxCollider[] col = gtemp.GetComponentsInChildren<BoxCollider>();
                        foreach (BoxCollider one in col)
                        {
                            if (one.transform != gtemp.transform)
                            {
                                one.enabled = true;
                            }
                            if (one.transform.tag == "jumpPad")
                            {
                                one.enabled = false;
                            }
                        }
                        
                    }
                    else
                    {
                        Destroy(gtemp);
                        destroyed = true;
                    }
                }
                
                else
                    if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.JumpPad)
                    {
                        // A jump pad child on a bad row or blocked footprint destroys its whole
                        // parent group, not just itself.
                        if (y == 0 || y == 3)
                        {
                            if ((DefalutPortal(gtemp)))
                            {
                                CheckaboveJumpPad(gtemp);
                                CheckForFloor(gtemp);
                                AddObjectinlist(gtemp);
                                print("Jump Pad");
                            }
                            else
                            {
                                Destroy(gtemp.transform.parent.gameObject);
                                destroyed = true;
                            }
                        }
                        else
                        {
                            Destroy(gtemp.transform.parent.gameObject);
                            destroyed = true;
                        }
                    }
            
               else  
                
                if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchJumpPad) ||
                         (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchRotate) ||
                         (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchVertical) ||
                         (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchHorizontal) ||
                        (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchLight))
                {
                    // Switches need a floor below and an unblocked cell; a rejected switch
                    // destroys its parent group.
                    if (((checkfloor(gtemp))) && DefalutObject(gtemp))
                    {
                        AddObjectinlist(gtemp);
                        print(" Switch Jump pad and rotate and mover");

                    }
                    else
                    {
                        Destroy(gtemp.transform.parent.gameObject);
                        destroyed = true;
                    }
                }
               else
                    if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.RotateParent)
                    {

                        // Rotator parent: its floor and footprint are checked, the cells above and
                        // along it are cleared by CheckaboveRotate, and then the group is
                        // registered and its colliders moved to the children.
                        if ((CheckForRotate(gtemp)) && DefalutPortal(gtemp))
                        {

                            CheckaboveRotate(gtemp);
                            AddObjectinlist(gtemp);
                            gtemp.GetComponent<BoxCollider>().enabled = false;
                            BoxCollider[] col = gtemp.GetComponentsInChildren<BoxCollider>();
                            foreach (BoxCollider one in col)
                            {
                                if (one.transform != gtemp.transform)
                                {
                                    one.enabled = true;
                                }
                            }
                        }
                        else
                        {
                            Destroy(gtemp);
                            destroyed = true;
                        }
                    }
            
                
                
                    else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate ||
                            (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate2x) ||
                            (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate3x))
                    {
                        // Rotator children on rows 0, 3 or 6 clear the cells over and above their
                        // span, then register. Any rejection destroys the parent group.
                        if (y == 0 || y == 3 || y== 6)
                        {
                            if (DefalutPortal(gtemp))
                            {
                                CheckaboveRotate(gtemp);
                                CheckForFloor(gtemp);
                                AddObjectinlist(gtemp);
                                print("Rotate");

                            }
                            else
                            {
                                Destroy(gtemp.transform.parent.gameObject);
                                destroyed = true;
                            }
                        }
                        else
                        {
                            Destroy(gtemp.transform.parent.gameObject);
                            destroyed = true;
                        }
                    }

                        else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMoverParent1X)
                        {

                            // Vertical mover parent 1X: CheckaboveVertical clears the column it
                            // will occupy before the group is registered.
                            if ((CheckForVertical1X(gtemp)) && DefalutPortal(gtemp))
                            {
                                CheckaboveVertical(gtemp);
                                AddObjectinlist(gtemp);
                                print("mover");
                                gtemp.GetComponent<BoxCollider>().enabled = false;
                                BoxCollider[] col = gtemp.GetComponentsInChildren<BoxCollider>();
                                foreach (BoxCollider one in col)
                                {
                                    if (one.transform != gtemp.transform)
                                    {
                                        one.enabled = true;
                                    }
                                }
                            }
                            else
                            {
                                Destroy(gtemp);
                                destroyed = true;
                            }
                        }
                            else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMover1X)
                            {
                                // A vertical mover 1X child accepts rows 0 and 3, the same rows as
                                // the preview.
                                if (y == 0 || y == 3)
                                {
                                    if (DefalutPortal(gtemp))
                                    {
                                        CheckaboveVertical(gtemp);
                                        CheckForFloor(gtemp);
                                        AddObjectinlist(gtemp);
                                        print("vertical");

                                    }
                                    else
                                    {
                                        Destroy(gtemp.transform.parent.gameObject);
                                        destroyed = true;
                                    }
                                }
                                else
                                {
                                    Destroy(gtemp.transform.parent.gameObject);
                                    destroyed = true;
                                }
                            }
                                else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMoverParent2X)
                                {

                                    // The 2X parent follows the same steps as the 1X parent but
                                    // also calls CheckForFloor, which only logs.
                                    if ((CheckForVertical2X(gtemp)) && DefalutPortal(gtemp))
                                    {
                                        CheckaboveVertical(gtemp);
                                        CheckForFloor(gtemp);
                                        AddObjectinlist(gtemp);
                                        print("mover");
                                        gtemp.GetComponent<BoxCollider>().enabled = false;
                                        BoxCollider[] col = gtemp.GetComponentsInChildren<BoxCollider>();
                                        foreach (BoxCollider one in col)
                                        {
                                            if (one.transform != gtemp.transform)
                                            {
                                                one.enabled = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Destroy(gtemp);
                                        destroyed = true;
                                    }
                                }
                                else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMover2X)
                                {
                                    // A vertical mover 2X child accepts row 0 only, since its
                                    // seven cells span rows 0 to 6.
                                    if (y == 0)
                                    {
                                        if (DefalutPortal(gtemp))
                                        {
                                            CheckaboveVertical(gtemp);
                                            AddObjectinlist(gtemp);
                                            print("Vertical");

                                        }
                                        else
                                        {
                                            Destroy(gtemp.transform.parent.gameObject);
                                            destroyed = true;
                                        }
                                    }
                                    else
                                    {
                                        Destroy(gtemp.transform.parent.gameObject);
                                        destroyed = true;
                                    }
                                }
                                else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMoverParent)
                                {

                                    // Horizontal mover parent: CheckaboveHorizontal clears rows y
                                    // and y+1 around the centre column, then the group is
                                    // registered and its colliders moved to the children.
                                    if ((CheckForHorizontal(gtemp)) && DefalutPortal(gtemp))
                                    {
                                        CheckaboveHorizontal(gtemp);
                                        CheckForFloor(gtemp);
                                        AddObjectinlist(gtemp);
                                        gtemp.GetComponent<BoxCollider>().enabled = false;
                                        BoxCollider[] col = gtemp.GetComponentsInChildren<BoxCollider>();
                                        foreach (BoxCollider one in col)
                                        {
                                            if (one.transform != gtemp.transform)
                                            {
                                                one.enabled = true;
                                            }
                                        }
                                        print("Horizontal");
                                    }
                                    else
                                    {
                                        Destroy(gtemp);
                                        destroyed = true;
                                    }
                                }
                                    else if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover1X) || (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover2X) || (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover3X))
                                    {
                                        // Horizontal mover children accept rows 0, 3 and 6; a
                                        // rejection destroys the parent group.
                                        if (y == 0 || y==3|| y == 6)
                                        {
                                            if (DefalutPortal(gtemp))
                                            {
                                                CheckaboveHorizontal(gtemp);
                                                CheckForFloor(gtemp);
                                                AddObjectinlist(gtemp);
                                                print("Rotate");

                                            }
                                            else
                                            {
                                                Destroy(gtemp.transform.parent.gameObject);
                                                destroyed = true;
                                            }
                                        }
                                        else
                                        {
                                            Destroy(gtemp.transform.parent.gameObject);
                                            destroyed = true;
                                        }
                                    }
                                        else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.LightAreaParent)
                                        {
                                            print(" light here");
                                            // The light area parent gets the same collider switch
                                            // as the other parents once it has a floor under its
                                            // first child's cell and a clear footprint.
                                            if ((CheckForLightAreaP(gtemp)) && DefalutPortal(gtemp))
                                            {
                                                AddObjectinlist(gtemp);
                                                gtemp.GetComponent<BoxCollider>().enabled = false;
                                                BoxCollider[] col = gtemp.GetComponentsInChildren<BoxCollider>();
                                                foreach (BoxCollider one in col)
                                                {
                                                    if (one.transform != gtemp.transform)
                                                    {
                                                        one.enabled = true;
                                                    }
                                                }
                                                print("Light area");
                                            }
                                            else
                                            {
                                                Destroy(gtemp);
                                                destroyed = true;
                                            }
                                        }
                                            else if ((gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.LightArea))
                                            {
                                                // A rejected light area child destroys its parent
                                                // group, since the child cannot exist alone.
                                                if ((DefalutObject(gtemp)))
                                                {
                                                    AddObjectinlist(gtemp);
                                                }
                                                else
                                                {
                                                    Destroy(gtemp.transform.parent.gameObject);
                                                    destroyed = true;
                                                }
                                            }
            // Objects that were destroyed are not snapped again.
            if (!destroyed)
                if (gtemp.tag != "DESTROYED")
                    ObjectSetInGrid(gtemp);
        }
        else
        {
            //Set Default Position For Object and Object Set In Grid
            if (x >= LevelEditorManager.Widthnumber + 1)
            {
            // Drop to the right of the last column: DefalutObject is tested at the drop cell, then
            // the object is destroyed or sent back to startPos and snapped. The type chain below
            // then runs as well. Grouped child types destroy their parent whatever happened here.
            // For other types, DefalutObject is tested again at the object's current position,
            // which is startPos if it was just sent back.
            if (!DefalutObject(gtemp))
            {
                Debug.Log("enter for hate");
                Destroy(gtemp);
            }
            else
            {
                Debug.Log("enter for u");
                gtemp.transform.position = startPos;
                ObjectSetInGrid(gtemp);
                }
            }
                //Debug
                print("OUT " + gtemp.GetComponent<ObjectManager>().ObjType);

                //Check for All object
                if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchLight || gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.LightArea)
                {
                    Destroy(gtemp.transform.parent.gameObject);
                }
                else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchHorizontal || gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover1X || gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover2X || gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover3X)
                {
                    Destroy(gtemp.transform.parent.gameObject);
                  
                }
                else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchVertical || gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMover1X || gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMover2X)
                {

                    Destroy(gtemp.transform.parent.gameObject);
                  
                }
                else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchRotate || gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate ||gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate2x || gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate3x)
                {
                    
                    Destroy(gtemp.transform.parent.gameObject);
                  
                }
                else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.JumpPad || gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchJumpPad)
                {
                    Destroy(gtemp.transform.parent.gameObject);
                }
                else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchTerminal || gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Terminal)
                {
                    Destroy(gtemp.transform.parent.gameObject);
                }
                else
                {
                    // Any other type gets the same test as above: destroyed if its cell is
                    // blocked, otherwise sent back to startPos and snapped onto that tile.
                    Debug.Log("Name==>"+gtemp.name);
                    if (!DefalutObject(gtemp))
                    {
                        Debug.Log("enter for hate");
                        Destroy(gtemp);
                    }
                    else
                    {
                        Debug.Log("enter for u");
                        gtemp.transform.position = startPos;
                        ObjectSetInGrid(gtemp);
                    }
                }




            
        }
    }


    /// <summary>
    /// Registers the object's footprint; kept as the name CheckAndAdd calls for every accepted
    /// drop.
    /// </summary>
    void AddObjectinlist(GameObject gtemp){
        SetObjInArray(gtemp);
    }
    /// <summary>
    /// Accepts columns 0 to Widthnumber and rows 0 to heightnumber, both ends included. Every array
    /// read in the rule checks goes through this test or the same inline condition.
    /// </summary>
    bool inRange(int x, int y)
    {
        return x >= 0 && y >= 0 && y < LevelEditorManager.heightnumber + 1 && x < LevelEditorManager.Widthnumber + 1;
    }

    /// <summary>
    /// Writes one cell. With delete false, any current occupant is destroyed first, and if that
    /// occupant is a grouped child its whole group is removed by DeleteParentObjects; then setObj
    /// is stored. With delete true the cell is only nulled. Out-of-range cells are skipped without
    /// error, so the part of a multi-cell footprint past an edge is not recorded.
    /// </summary>
    void DeleteAndSet(int x, int y, GameObject setObj, bool delete)
    {

        if (x >= 0 && y >= 0 && y < LevelEditorManager.heightnumber + 1 && x < LevelEditorManager.Widthnumber + 1)
        {
            if (!delete)
            {
                Destroy(gLevelEditor.levelobjarray[x, y]);
                // Destroy is deferred until the end of the frame, so the occupant just passed to
                // Destroy still compares non-null here and the group check can still run on it.
                if (gLevelEditor.levelobjarray[x, y] != null && checkotherparentsObjects(gLevelEditor.levelobjarray[x, y].gameObject))
                    DeleteParentObjects(gLevelEditor.levelobjarray[x, y].gameObject);
            }

            gLevelEditor.levelobjarray[x, y] = delete ? null : setObj;
        }
    }

    /// <summary>
    /// Registers or clears every cell an object covers, according to its type; all writes go
    /// through DeleteAndSet. Objects tagged DESTROYED, or whose parent is, are skipped so a group
    /// removed earlier in the same drop is not written back. Grouped parents rely on their child
    /// order: child 0 and child 1 take the cells described below.
    /// </summary>
    void SetObjInArray(GameObject gtemp, bool delete =false)
    {
        if (gtemp.tag == "DESTROYED")
        {
            print("DONT ADD IS ALREADY DESTROYED " + gtemp.gameObject.name);
            return;
        }
        else if (checkotherparentsObjects(gtemp) && gtemp.transform.parent.gameObject.tag == "DESTROYED")
        {
            print("DONT ADD PARENT IS ALREADY DESTROYED " + gtemp.gameObject.name);
            return;
        }
        Debug.Log("ADDOBJ " + gtemp.GetComponent<ObjectManager>().ObjType, gtemp);
        int x = Getarrayindex(gtemp).X;
        int y = Getarrayindex(gtemp).Y;
        if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.LightAreaParent)
        {
            // Light area parent: child 1 takes the parent's own cell and child 0 the cell three
            // columns to its left, on the same row.
            DeleteAndSet(x, y, gtemp.transform.GetChild(1).gameObject, delete);
            DeleteAndSet(x - 3, y, gtemp.transform.GetChild(0).gameObject, delete);
        }
        else if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMoverParent)
        {
            // The tag chooses repeat 2, 3 or 4. Child 0 goes at (x - repeat, y + 1) and child 1
            // fills x - repeat + 1 through x + repeat - 1. For example Horizontal_2X at x = 10
            // puts child 0 at column 7 one row up and child 1 across columns 8 to 12.
            int repeat = 2;
            if(gtemp.tag== "Horizontal_2X")
            {
                repeat = 3;
            }
            if (gtemp.tag == "Horizontal_3X")
            {
                repeat = 4;
            }
            DeleteAndSet(x - repeat, y+1, gtemp.transform.GetChild(0).gameObject, delete);
            for (int i = - repeat + 1; i <= repeat -1; i++)
                DeleteAndSet(x+i, y, gtemp.transform.GetChild(1).gameObject, delete);

        }
        else
        if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover1X)
        {
            // Horizontal mover children on their own cover 3, 5 or 7 cells centred on their column
            // (repeat 2, 3 or 4).
            int repeat = 2;
            
            for (int i = - repeat + 1; i <= repeat - 1; i++)
                DeleteAndSet(x + i, y, gtemp, delete);
        }
            else
            if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover2X)
            {
                int repeat = 3;
                
                for (int i = - repeat + 1; i <= repeat - 1; i++)
                    DeleteAndSet(x + i, y, gtemp, delete);
            }
            else
            if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover3X)
            {
                int repeat = 4;

                for (int i = - repeat + 1; i <= repeat - 1; i++)
                    DeleteAndSet(x + i, y, gtemp, delete);
            }
            else
            if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMoverParent1X || gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMoverParent2X)
            {

                // Vertical mover parent: child 0 takes the cell up and to the left, and child 1
                // fills its column from y upwards, 4 cells for 1X or 7 for 2X.
                DeleteAndSet(x - 1, y+1, gtemp.transform.GetChild(0).gameObject, delete);

                if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMoverParent1X)
                {
                    for (int i = 0; i <= 3; i++)
                        DeleteAndSet(x, y+i, gtemp.transform.GetChild(1).gameObject, delete);
                }
                if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMoverParent2X)
                {
                    for (int i = 0; i <= 6; i++)
                        DeleteAndSet(x, y + i, gtemp.transform.GetChild(1).gameObject, delete);
                }
            }
            else
                if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMover1X)
                {
                    // Vertical mover children alone cover 4 or 7 cells going up their column.
                    for (int i = 0; i <= 3; i++)
                        DeleteAndSet(x, y + i, gtemp, delete);
                }
                else
                    if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMover2X)
                    {
                        for (int i = 0; i <= 6; i++)
                            DeleteAndSet(x, y + i, gtemp, delete);
                    }
                    else
                        if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.RotateParent)
                        {
                            // Rotator parent: child 0 at up-left; a 2x child covers x and x+1, a
                            // 3x child x to x+2.
                            DeleteAndSet(x - 1, y+1,gtemp.transform.GetChild(0).gameObject, delete);

                            if (gtemp.transform.GetChild(1).GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate2x)
                            {
                                for (int i = 0; i <= 1; i++)
                                    DeleteAndSet(x+i, y, gtemp.transform.GetChild(1).gameObject, delete);
                            }
                            if (gtemp.transform.GetChild(1).GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate3x)
                            {
                                for (int i = 0; i <= 2; i++)
                                    DeleteAndSet(x + i, y, gtemp.transform.GetChild(1).gameObject, delete);
                            }
                        }
                        else
                            if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate)
                            {
                                // Rotator children extend to the right: 1, 2 or 3 cells from their
                                // own column.
                                for (int i = 0; i <= 0; i++)
                                    DeleteAndSet(x + i, y, gtemp, delete);
                            }
                            else
                                if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate2x)
                                {
                                    for (int i = 0; i <= 1; i++)
                                        DeleteAndSet(x + i, y, gtemp, delete);
                                }
                                else
                                    if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate3x)
                                    {
                                        for (int i = 0; i <= 2; i++)
                                            DeleteAndSet(x + i, y, gtemp, delete);
                                    }
                                    else
                                        if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.JumpPadParent)
                                        {
                                            // Jump pad parent: child 1 on the parent's cell, child
                                            // 0 at (x - 1, y + 1).
                                            DeleteAndSet(x, y, gtemp.transform.GetChild(1).gameObject, delete);
                                            DeleteAndSet(x-1, y+1, gtemp.transform.GetChild(0).gameObject, delete);
                                        }
                                        else
                            if (gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.TerminalParent)
                                {
                                    // Terminal parent: child 1 on the parent's cell, child 0
                                    // directly to its left.
                                    DeleteAndSet(x, y, gtemp.transform.GetChild(1).gameObject, delete);
                                    DeleteAndSet(x - 1, y, gtemp.transform.GetChild(0).gameObject, delete);
                                }
                                else
                                {
                                    // Every other type takes its single cell.
                                    DeleteAndSet(x, y, gtemp, delete);
                                }
                            

        

    }



    /// <summary>
    /// Returns true for the types that exist as children of a group parent. Callers use it to act
    /// on transform.parent and the whole group rather than on the object alone. The object must
    /// carry an ObjectManager.
    /// </summary>
    bool checkotherparentsObjects(GameObject Gtemp)
    {
        if ((Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.JumpPad) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchJumpPad) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Terminal) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchTerminal) ||
            (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchRotate) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate2x) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate3x) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMover1X) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchVertical) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMover2X) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchHorizontal) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover1X) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover2X) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover3X) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.LightArea) ||
           (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchLight))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Removes a whole group given any one of its children. Using child 1's type and cell, it
    /// clears the same span SetObjInArray wrote: three, five or seven cells for horizontal movers,
    /// four or seven up the column for vertical movers, two or three for rotators, and only the
    /// base cell for other types. It then clears child 0's cell and destroys the parent. Cells
    /// belonging to the dragged GTemp are left alone. The DESTROYED tag makes SetObjInArray ignore
    /// the group for the rest of the frame, until the deferred Destroy completes.
    /// </summary>
    void DeleteParentObjects(GameObject gtemp)
    {
        int x = (Getarrayindex(gtemp.transform.parent.GetChild(1).gameObject).X);
        int y = (Getarrayindex(gtemp.transform.parent.GetChild(1).gameObject).Y);
        ObjectManager.ObjectType tempObjType = gtemp.transform.parent.GetChild(1).GetComponent<ObjectManager>().ObjType;
        if (GTemp != gtemp.transform.parent.GetChild(1).gameObject)
        {
            if (tempObjType == ObjectManager.ObjectType.HorizontalMover1X)
            {
                for (int i = -1; i <= 1; i++)
                    if (inRange(x + i, y))
                        gLevelEditor.levelobjarray[x + i, y] = null;

            }
            if (tempObjType == ObjectManager.ObjectType.HorizontalMover2X)
            {
                for (int i = -2; i <= 2; i++)
                    if (inRange(x + i, y))
                        gLevelEditor.levelobjarray[x + i, y] = null;

            }
            if (tempObjType == ObjectManager.ObjectType.HorizontalMover3X)
            {
                for (int i = -3; i <= 3; i++)
                    if (inRange(x + i, y))
                        gLevelEditor.levelobjarray[x + i, y] = null;
            }

            if (tempObjType == ObjectManager.ObjectType.VerticalMover1X)
            {
                for (int i = 0; i <= 3; i++)
                    if (inRange(x, y+i))
                        gLevelEditor.levelobjarray[x, y + i] = null;
            }
            if (tempObjType == ObjectManager.ObjectType.VerticalMover2X)
            {
                for (int i = 0; i <= 6; i++)
                    if (inRange(x, y + i))
                        gLevelEditor.levelobjarray[x, y + i] = null;
            }
            if (tempObjType == ObjectManager.ObjectType.Rotate2x)
            {
                for (int i = 0; i <= 1; i++)
                    if (inRange(x + i, y))
                        gLevelEditor.levelobjarray[x + i, y] = null;

            }
            if (tempObjType == ObjectManager.ObjectType.Rotate3x)
            {
                for (int i = 0; i <= 2; i++)
                    if (inRange(x + i, y))
                        gLevelEditor.levelobjarray[x + i, y] = null;
            }

        }
        Debug.Log("here done");
        if (GTemp != gtemp.transform.parent.GetChild(0).gameObject)
            gLevelEditor.levelobjarray[(Getarrayindex(gtemp.transform.parent.GetChild(0).gameObject).X), (Getarrayindex(gtemp.transform.parent.GetChild(0).gameObject).Y)] = null;
        if (GTemp != gtemp.transform.parent.GetChild(1).gameObject)
            if (inRange(x, y))
                gLevelEditor.levelobjarray[x, y] = null;
        

        Destroy(gtemp.transform.parent.gameObject);
        gtemp.transform.parent.gameObject.tag="DESTROYED";
    }


    /// <summary>
    /// Snaps the object onto the centre of the tile under it. If getobj finds no tile, the position
    /// is left as it is.
    /// </summary>
    void ObjectSetInGrid(GameObject Gtemp)
    {
        GameObject temp = getobj(Gtemp);
        if (temp != null)
        {
            Gtemp.transform.position = temp.transform.position;
        }
    }

    /// <summary>
    /// Destroys the object when its viewport position (0 to 1 on each axis) falls between 0.8 and
    /// 0.9 in both x and y, then clears its cell in the LevelEditorManager on this same GameObject.
    /// </summary>
    void Recycle(GameObject gtemp)
    {
        Vector3 temp = Camera.main.WorldToViewportPoint(gtemp.transform.position);
        if(temp.x>=0.8 && temp.x<=0.9 && temp.y>=0.8 && temp.y<=0.9){
            Destroy(gtemp);
            gameObject.GetComponent<LevelEditorManager>().levelobjarray[Getarrayindex(gtemp).X, Getarrayindex(gtemp).Y] = null;
        }
    }

    /// <summary>
    /// Sets every tile renderer under the Grid object back to the color (0, 66/255, 185/255) at
    /// full alpha and the Grid texture. Runs before each highlight and after every drop, so at most
    /// one tile is tinted at a time.
    /// </summary>
    void Reset()
    {
        MeshRenderer [] renderers =GameObject.Find ("Grid").GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer one in renderers)
        {
            one.material.color = new Color(0, 66.0f / 255.0f, 185.0f / 255.0f);
            one.material.mainTexture = Grid;
        }
    }

    /// <summary>
    /// Clears the cell directly above the object. A grouped child there removes its whole group;
    /// anything else is destroyed and its entry nulled.
    /// </summary>
    void CheckaboveJumpPad(GameObject Gtemp)
    {
        int x = Getarrayindex(Gtemp).X;
        int y = Getarrayindex(Gtemp).Y;
        
         if (inRange(x, y+1)&&(gLevelEditor.levelobjarray[x, y + 1] != null))
         {
             Debug.Log("enter check");
                if (checkotherparentsObjects(gLevelEditor.levelobjarray[x, y + 1].gameObject))
                {
                    DeleteParentObjects(gLevelEditor.levelobjarray[x, y + 1].gameObject);
                }
                else
                {
                    Destroy(gLevelEditor.levelobjarray[x, y + 1]);
                    gLevelEditor.levelobjarray[x, y + 1] = null;
                }
         }
    }

    /// <summary>
    /// Clears the object's column from its own row through 4 * repeat rows above it: five cells (y
    /// to y+4) normally, nine (y to y+8) when tagged Vertical_2X. Grouped occupants remove their
    /// whole group.
    /// </summary>
    void CheckaboveVertical(GameObject Gtemp)
    {
        int x = Getarrayindex(Gtemp).X;
        int y = Getarrayindex(Gtemp).Y;
        int repeat = 1;
        if (Gtemp.tag == "Vertical_2X")
        {
            repeat = 2;
        }
        for (int i = 0; i <= 4*repeat; i++)
        {
            if (inRange(x, y+i) && (gLevelEditor.levelobjarray[x, y + i]) != null)
            {
                Debug.Log("enter check 2x down "+ gLevelEditor.levelobjarray[x, y + i].name);
                if (checkotherparentsObjects(gLevelEditor.levelobjarray[x, y + i].gameObject))
                {
                    DeleteParentObjects(gLevelEditor.levelobjarray[x, y + i].gameObject);
                }
                else
                {
                    Debug.Log("enter check 2x above no parent");
                    Destroy(gLevelEditor.levelobjarray[x, y + i]);
                    gLevelEditor.levelobjarray[x, y + i] = null;
                }
            }
        }

        
    }

    /// <summary>
    /// repeat is 1, 2 or 3 by tag. For each i from 0 to repeat it clears columns x + i and x - i on
    /// rows y and y+1. For example Horizontal_2X at x = 10 clears columns 8 to 12 on both rows. At
    /// i = 0 both sides name the same cell; the second check finds it already null.
    /// </summary>
    void CheckaboveHorizontal(GameObject Gtemp)
    {
        int x = Getarrayindex(Gtemp).X;
        int y = Getarrayindex(Gtemp).Y;
        int repeat = 1;
        if (Gtemp.tag == "Horizontal_2X")
        {
            repeat = 2;
        }
        if (Gtemp.tag == "Horizontal_3X")
        {
            repeat = 3;
        }
        for (int i = 0; i <= repeat; i++)
        {
            Debug.Log("KAIDEL->" + i + " / " + repeat + "    " + (inRange(x + i, y) ? gLevelEditor.levelobjarray[x + i, y] : null) + " " + (inRange(x - i, y) ? gLevelEditor.levelobjarray[x - i, y] : null));
            if (inRange(x + i, y +1) && (gLevelEditor.levelobjarray[x + i, y+1]) != null)
            {
                if (checkotherparentsObjects(gLevelEditor.levelobjarray[x + i, y+1].gameObject))
                {
                    Debug.Log("KAIDEL " + gLevelEditor.levelobjarray[x + i, y+1].gameObject);
                    DeleteParentObjects(gLevelEditor.levelobjarray[x + i, y+1].gameObject);
                }
                else
                {
                    Debug.Log("KAIDEL " + gLevelEditor.levelobjarray[x + i, y + 1].gameObject);
                    Destroy(gLevelEditor.levelobjarray[x + i, y + 1]);
                    gLevelEditor.levelobjarray[x + i, y + 1] = null;
                }
            }
            if (inRange(x - i, y +1) && (gLevelEditor.levelobjarray[x - i, y+1]) != null)
            {
                if (checkotherparentsObjects(gLevelEditor.levelobjarray[x - i, y + 1].gameObject))
                {
                    Debug.Log("KAIDEL " + gLevelEditor.levelobjarray[x - i, y + 1].gameObject);
                    DeleteParentObjects(gLevelEditor.levelobjarray[x - i, y + 1].gameObject);
                }
                else
                {
                    Debug.Log("KAIDEL " + gLevelEditor.levelobjarray[x - i, y + 1].gameObject);
                    Destroy(gLevelEditor.levelobjarray[x - i, y + 1]);
                    gLevelEditor.levelobjarray[x - i, y + 1] = null;
                }
            }
            if (inRange(x + i, y) && (gLevelEditor.levelobjarray[x + i, y]) != null)
            {
                if (checkotherparentsObjects(gLevelEditor.levelobjarray[x + i, y].gameObject))
                {
                    Debug.Log("KAIDEL " + gLevelEditor.levelobjarray[x + i, y].gameObject);
                    DeleteParentObjects(gLevelEditor.levelobjarray[x + i, y].gameObject);
                }
                else
                {
                    Debug.Log("KAIDEL " + gLevelEditor.levelobjarray[x + i, y].gameObject);
                    Destroy(gLevelEditor.levelobjarray[x + i, y]);
                    gLevelEditor.levelobjarray[x + i, y] = null;
                }
            }
            if (inRange(x - i, y) && (gLevelEditor.levelobjarray[x - i, y]) != null)
            {
                if (checkotherparentsObjects(gLevelEditor.levelobjarray[x - i, y].gameObject))
                {
                    Debug.Log("KAIDEL " + gLevelEditor.levelobjarray[x - i, y].gameObject);
                    DeleteParentObjects(gLevelEditor.levelobjarray[x - i, y].gameObject);
                }
                else
                {
                    Debug.Log("KAIDEL " + gLevelEditor.levelobjarray[x - i, y].gameObject);
                    Destroy (gLevelEditor.levelobjarray[x - i,y]);
                    gLevelEditor.levelobjarray[x - i, y] = null;
                }
            }

            
            
        }
    }

    /// <summary>
    /// repeat is 1, 2 or 3 by tag. It clears columns x through x + repeat - 1 on the object's row
    /// and the row above, removing whole groups where a grouped child sits.
    /// </summary>
    void CheckaboveRotate(GameObject Gtemp)
    {
        int x = Getarrayindex(Gtemp).X;
        int y = Getarrayindex(Gtemp).Y;
        int repeat = 1;
        if (Gtemp.tag == "Rotate_3X")
        {
            repeat = 3;
        }
        if (Gtemp.tag == "Rotate_2X")
        {
            repeat = 2;
        }
        for (int i = 0; i < repeat; i++)
        {
            if (inRange(x+i, y + 1) && (gLevelEditor.levelobjarray[x + i, y + 1]) != null)
            {
                Debug.Log("enter check 2x above" + gLevelEditor.levelobjarray[x + i, y + 1]);
                if (checkotherparentsObjects(gLevelEditor.levelobjarray[x + i, y + 1].gameObject))
                {
                    Debug.Log("enter check 2x above3" + gLevelEditor.levelobjarray[x + i, y + 1]);
                    DeleteParentObjects(gLevelEditor.levelobjarray[x+i, y + 1].gameObject);
                }
                else
                {
                    Destroy(gLevelEditor.levelobjarray[x + i, y + 1]);
                    gLevelEditor.levelobjarray[x + i, y + 1] = null;
                }
            }

            if (inRange(x + i, y) && (gLevelEditor.levelobjarray[x + i, y]) != null)
            {
                Debug.Log("enter check 2x down "+gLevelEditor.levelobjarray[x + i, y].name);
                if (checkotherparentsObjects(gLevelEditor.levelobjarray[x + i, y].gameObject))
                {
                    DeleteParentObjects(gLevelEditor.levelobjarray[x+i, y].gameObject);
                }
                else
                {
                    Debug.Log("enter check 2x above no parent");
                    Destroy(gLevelEditor.levelobjarray[x+i, y]);
                    gLevelEditor.levelobjarray[x+i, y] = null;
                }
            }
        }
    }

    /// <summary>
    /// Only logs the object's cell; it changes neither the array nor the scene.
    /// </summary>
    void CheckForFloor(GameObject Gtemp)
    {
        int x = Getarrayindex(Gtemp).X;
        int y = Getarrayindex(Gtemp).Y;
        print("KAI: CheckForFloor " + x + " " + y);
        print("KAI: EndFloor");
    }


    /// <summary>
    /// Uses throwaway empty GameObjects as positions so Getarrayindex can turn startPos and Endpos
    /// into cells. A floor under the origin cell is set to layer 0 and a floor under the
    /// destination cell to layer 10; the markers are destroyed afterwards.
    /// </summary>
    void DefalutObjectFloor()
    {
        GameObject startMarker = new GameObject();
        startMarker.transform.position = startPos;
        int x = Getarrayindex(startMarker).X;
        int y = Getarrayindex(startMarker).Y;

        if (inRange(x, y - 1) && gLevelEditor.levelobjarray[x, y - 1] != null)
        {
            if (gLevelEditor.levelobjarray[x, y - 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Floor)
            {
                gLevelEditor.levelobjarray[x, y - 1].layer = 0;
            }
        }

        GameObject endMarker = new GameObject();
        endMarker.transform.position = Endpos;
        int x1 = Getarrayindex(endMarker).X;
        int y1 = Getarrayindex(endMarker).Y;
        if (inRange(x1, y1 - 1) && gLevelEditor.levelobjarray[x1, y1 - 1] != null)
        {
            if (gLevelEditor.levelobjarray[x1, y1 - 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Floor)
            {
                gLevelEditor.levelobjarray[x1, y1 - 1].layer = 10;
            }
        }
        Destroy(startMarker);
        Destroy(endMarker);
    }

    /// <summary>
    /// Used when a code monster is rejected: only the floor under its origin cell goes back to
    /// layer 0, and no destination floor changes.
    /// </summary>
    void DefaultObjectFloorCM()
    {
        GameObject startMarker = new GameObject();
        startMarker.transform.position = startPos;
        int x = Getarrayindex(startMarker).X;
        int y = Getarrayindex(startMarker).Y;

        if (inRange(x, y - 1) && gLevelEditor.levelobjarray[x, y - 1] != null)
        {
            if (gLevelEditor.levelobjarray[x, y - 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Floor)
            {
                gLevelEditor.levelobjarray[x, y - 1].layer = 0;
            }
        }
        Destroy(startMarker);
    }

    /// <summary>
    /// After a floor moves to a different cell, destroys whatever is registered on the cell above
    /// the floor's origin. Grouped switches, terminals and light areas there take their parent
    /// group with them. Nothing happens when startPos is zero or when the origin and destination
    /// cells are the same.
    /// </summary>
    void CheckObjcets()
    {
        GameObject startMarker = new GameObject();
        startMarker.transform.position = startPos;
        int x = Getarrayindex(startMarker).X;
        int y = Getarrayindex(startMarker).Y;

        GameObject endMarker = new GameObject();
        endMarker.transform.position = Endpos;
        int x1 = Getarrayindex(endMarker).X;
        int y1 = Getarrayindex(endMarker).Y;




            if (x != x1 || y != y1)
            {
                //Check for objects in top
                if (startPos != Vector3.zero && y < LevelEditorManager.heightnumber + 1 && gLevelEditor.levelobjarray[x, y + 1] != null)
                {
                    Debug.Log("enter12");
                    if (inRange(x, y + 1))
                    {
                        if ((gLevelEditor.levelobjarray[x, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Terminal)
                            || (gLevelEditor.levelobjarray[x, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchTerminal)
                            || (gLevelEditor.levelobjarray[x, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchJumpPad)
                            || (gLevelEditor.levelobjarray[x, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchRotate)
                            || (gLevelEditor.levelobjarray[x, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchVertical)
                            || (gLevelEditor.levelobjarray[x, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchHorizontal)
                            || (gLevelEditor.levelobjarray[x, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchLight)
                            || (gLevelEditor.levelobjarray[x, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.LightArea))
                        {
                        Debug.Log("ENTER SUCK");
                            Destroy(gLevelEditor.levelobjarray[x, y + 1].transform.parent.gameObject);
                        }
                        else
                        {
                        Debug.Log("ENTER SUCK2 "+x+" "+y+" "+startPos);
                            Destroy(gLevelEditor.levelobjarray[x, y + 1]);
                        }
                    }
                }
            }
            Destroy(startMarker);
            Destroy(endMarker);

        
        


    }

    /// <summary>
    /// True when a floor sits one row down and one column left of the object; row 0 always gives
    /// false.
    /// </summary>
    bool checklastobject(GameObject Gtemp)
    {
        int x = Getarrayindex(Gtemp).X;
        int y = Getarrayindex(Gtemp).Y;
         if (y > 0)
         {
             if (inRange(x-1, y - 1) && (gLevelEditor.levelobjarray[x-1, y - 1] != null))
             {
                    if (gLevelEditor.levelobjarray[x-1, y - 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Floor)
                        return true;
                }
             }
        return false;

    }
    
        

    /// <summary>
    /// True when a floor sits directly below the object's cell; row 0 always gives false because
    /// nothing can be below it.
    /// </summary>
    bool checkfloor(GameObject Gtemp)
    {
        int x = Getarrayindex(Gtemp).X;
        int y = Getarrayindex(Gtemp).Y;
        if (y > 0)
        {
            if (inRange(x, y - 1) && (gLevelEditor.levelobjarray[x, y - 1] != null))
            {
                if (gLevelEditor.levelobjarray[x, y - 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Floor)
                    return true;
            }
        }
        return false;

    }


    /// <summary>
    /// Compares the object's cell with the cell of its parent's first child. It returns false if a
    /// terminal or switch terminal is registered in the object's cell while that child maps to the
    /// same cell, or if that child sits directly above. For example the object at (6,3) with child
    /// 0 at (6,4) is rejected. The object must have a parent.
    /// </summary>
    bool CheckForSwitch(GameObject Gtemp)
    {
        int x = Getarrayindex(Gtemp).X;
        int y = Getarrayindex(Gtemp).Y;
        int px = (Getarrayindex(Gtemp.transform.parent.GetChild(0).gameObject).X);
        int py = (Getarrayindex(Gtemp.transform.parent.GetChild(0).gameObject).Y);
        if (inRange(x, y) && (gLevelEditor.levelobjarray[x, y] != null))
        {

            if (gLevelEditor.levelobjarray[x, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchTerminal
                || gLevelEditor.levelobjarray[x, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Terminal)
            {
                if (x == px && y == py)
            {
                return false;
                }
            }
           
     
        }
        if (x == px && y + 1 == py)
        {
            return false;
        }

        return true;
    } 

    /// <summary>
    /// Needs row 0, 3 or 6 and a floor at (x - repeat, y), directly under the cell where
    /// SetObjInArray puts child 0. For example Horizontal_3X at x = 12, y = 3 needs a floor at
    /// (8,3) and puts child 0 at (8,4).
    /// </summary>
    bool CheckForHorizontal(GameObject Gtemp)
    {
        int x = Getarrayindex(Gtemp).X;
        int y = Getarrayindex(Gtemp).Y;
        int repeat = 2;
        if (Gtemp.tag== "Horizontal_2X")
        {
            repeat = 3;
        }
        if (Gtemp.tag == "Horizontal_3X")
        {
            repeat = 4;
        }

       
        if (y == 0 || y == 3 || y==6)
        {
            if (inRange(x - repeat, y) && (gLevelEditor.levelobjarray[x - repeat, y] != null))
            {
                if (gLevelEditor.levelobjarray[x - repeat, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Floor)
                    return true;
            }
        }
    
        return false;

    }  


        /// <summary>
        /// Needs row 0 or 3 and a floor one column to the left, directly under where child 0 is
        /// registered at (x - 1, y + 1).
        /// </summary>
        bool CheckForVertical1X(GameObject Gtemp)
        {
            int x = Getarrayindex (Gtemp).X;
            int y = Getarrayindex(Gtemp).Y;
            if (y == 0 || y == 3)
            {
                if (inRange (x - 1, y) && (gLevelEditor.levelobjarray[x - 1, y] != null))
                {
                    if (gLevelEditor.levelobjarray[x - 1, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Floor)
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// As CheckForVertical1X but row 0 only, matching the seven-row span of the 2X mover.
        /// </summary>
        bool CheckForVertical2X(GameObject Gtemp)
        {
            int x = Getarrayindex (Gtemp).X;
            int y = Getarrayindex (Gtemp).Y;
            if (y == 0)
            {
                if (inRange (x - 1, y) && (gLevelEditor.levelobjarray[x - 1, y] != null))
            {
                if (gLevelEditor.levelobjarray[x - 1, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Floor)
                        return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Needs row 0 or 3 and a floor directly under the cell child 0 takes at (x - 1, y + 1).
        /// </summary>
        bool CheckForJumpPad(GameObject Gtemp)
        {
            int x = Getarrayindex(Gtemp).X;
            int y = Getarrayindex(Gtemp).Y;
        if (y == 0 || y == 3)
        {
            // The jump pad parent needs a floor one column to its left on row 0 or 3.
            if (x > 0 && inRange(x - 1, y) && (gLevelEditor.levelobjarray[x - 1, y] != null))
            {
                if (gLevelEditor.levelobjarray[x - 1, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Floor)
                    return true;
            }
        }
        return false;
        }


        /// <summary>
        /// Checks the object's footprint against blocking occupants. The type, and for rotators and
        /// horizontal parents also the tag, sets how far the check reaches left, right and up. It
        /// scans column x from y through y + 4 * UpExcess, then row y+1 from x - LeftExcess to x +
        /// rightExcess. A portal, terminal, switch terminal, code monster or checkpoint anywhere in
        /// those cells fails it, and so does any footprint reaching column 4 on row 0. For example
        /// a Horizontal_2X parent at x = 7, y = 0 gets LeftExcess 3, reaches column 4 and fails.
        /// </summary>
        bool DefalutPortal(GameObject Gtemp)
        {
            int x = Getarrayindex(Gtemp).X;
            int y = Getarrayindex(Gtemp).Y;
            int LeftExcess = 0;
            int rightExcess = 0;
            int UpExcess = 0;

            // The light area parent also fails when a blocking type occupies the cell three
            // columns left, where its first child will be registered.
            if(Gtemp.GetComponent<ObjectManager>().ObjType==ObjectManager.ObjectType.LightAreaParent)
            {
                if (inRange(x - 3, y) && (gLevelEditor.levelobjarray[x - 3, y]) != null)
                {
                    if ((gLevelEditor.levelobjarray[x - 3, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Portal)
                        || (gLevelEditor.levelobjarray[x - 3, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Terminal)
                        || (gLevelEditor.levelobjarray[x - 3, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchTerminal)
                        || (gLevelEditor.levelobjarray[x - 3, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CodeMonsters)
                        || (gLevelEditor.levelobjarray[x - 3, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CheckPoint))
                        return false;
                }
            }
            if ((Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.JumpPadParent) ||
                (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.RotateParent))
            {
                LeftExcess = 1;
                rightExcess = 0;
                UpExcess = 0;
            }
            // The rotator widths apply only when the tag and the type agree; otherwise both
            // extents stay 0.
            if (Gtemp.tag== "Rotate_2X" && Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate2x) 
            {
                Debug.Log("comming here");
                LeftExcess = 0;
                rightExcess = 1;
                UpExcess = 0;
            }
            if (Gtemp.tag=="Rotate_3X" && Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Rotate3x)
            {
                LeftExcess = 0;
                rightExcess = 2;
                UpExcess = 0;
            }
            if (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMover1X)
            {
                UpExcess = 1;
                LeftExcess = 0;
                rightExcess = 0;
            }
            if (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMover2X)
            {
                UpExcess = 2;
                LeftExcess = 0;
                rightExcess = 0;
            }
            if (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMoverParent1X)
            {
                UpExcess = 1;
                LeftExcess = 1;
                rightExcess = 0;
            }
            if (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.VerticalMoverParent2X)
            {
                UpExcess = 2;
                LeftExcess = 1;
                rightExcess = 0;
            }
            if (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMoverParent)
            {
                rightExcess = 1;
                LeftExcess = 2;
                if (Gtemp.tag == "Horizontal_2X")
                {
                    rightExcess = 2;
                    LeftExcess = 3;
                }
                if (Gtemp.tag == "Horizontal_3X")
                {
                    rightExcess = 3;
                    LeftExcess = 4;
                }

            }
            if (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover1X)
            {
                rightExcess = 1;
                LeftExcess = 1;

            }
            if (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover2X)
            {
                rightExcess = 2;
                LeftExcess = 2;

            }
            if (Gtemp.GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.HorizontalMover3X)
            {
                rightExcess = 3;
                LeftExcess = 3;

            }

            

            // With UpExcess 0 this checks only the object's own cell; UpExcess 2 checks nine
            // cells, y to y+8.
            for (int i = 0; i <= 4*UpExcess; i++)
            {
                if (inRange(x, y + i) && (gLevelEditor.levelobjarray[x, y + i] != null))
                {
                    if ((gLevelEditor.levelobjarray[x, y + i].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Portal)
                        || (gLevelEditor.levelobjarray[x, y + i].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Terminal)
                        || (gLevelEditor.levelobjarray[x, y + i].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchTerminal)
                        || (gLevelEditor.levelobjarray[x, y + i].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CodeMonsters) ||
                         (gLevelEditor.levelobjarray[x, y + i].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CheckPoint))
                        return false;
                }
                
            }
            for (int i = 0; i <= LeftExcess; i++)
            {
                if (x - i == 4 && y == 0)
                    return false;
                if (inRange(x - i, y + 1) && (gLevelEditor.levelobjarray[x - i, y + 1] != null))
                {
                    if ((gLevelEditor.levelobjarray[x - i, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Portal)
                        || (gLevelEditor.levelobjarray[x - i, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Terminal)
                        || (gLevelEditor.levelobjarray[x - i, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchTerminal)
                        || (gLevelEditor.levelobjarray[x - i, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CodeMonsters) ||
                         (gLevelEditor.levelobjarray[x - i, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CheckPoint))
                        return false;
                }
            }
            for (int i = 0; i <= rightExcess; i++)
            {
                if (x + i == 4 && y == 0)
                    return false;
                if (inRange(x + i, y + 1) && (gLevelEditor.levelobjarray[x + i, y + 1] != null))
                {
                    if ((gLevelEditor.levelobjarray[x + i, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Portal)
                        || (gLevelEditor.levelobjarray[x + i, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Terminal) ||
                         (gLevelEditor.levelobjarray[x + i, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CodeMonsters) ||
                        (gLevelEditor.levelobjarray[x + i, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchTerminal) ||
                         (gLevelEditor.levelobjarray[x + i, y + 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CheckPoint))
                        return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Rejects cell (4,1) and any cell already holding a portal, terminal, code monster, switch
        /// terminal or checkpoint. Empty or out-of-range cells pass.
        /// </summary>
        bool DefalutObject(GameObject Gtemp)
        {
            int x = Getarrayindex(Gtemp).X;
            int y = Getarrayindex(Gtemp).Y;
            if (x == 4 && y == 1)
                return false;
            if (inRange(x, y) && (gLevelEditor.levelobjarray[x, y] != null))
            {
                if ((gLevelEditor.levelobjarray[x, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Portal)
                    || (gLevelEditor.levelobjarray[x, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Terminal) ||
                         (gLevelEditor.levelobjarray[x, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CodeMonsters) ||
                        (gLevelEditor.levelobjarray[x, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.SwitchTerminal) ||
                         (gLevelEditor.levelobjarray[x, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.CheckPoint))
                    return false;
            }
            return true;
        }
        
        /// <summary>
        /// Needs the object above row 0 and a floor at (x - 3, y - 1), under the cell its first
        /// child takes; x &gt; 2 keeps that column at 0 or more.
        /// </summary>
        bool CheckForLightAreaP(GameObject Gtemp)
        {
            int x = Getarrayindex(Gtemp).X;
            int y = Getarrayindex(Gtemp).Y;
            if (y > 0)
            {
                if (x > 2 && inRange(x - 3, y - 1) && (gLevelEditor.levelobjarray[x - 3, y - 1] != null))
                {
                    if (gLevelEditor.levelobjarray[x - 3, y - 1].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Floor)
                        return true;
                }
            }
            return false;
        }

         /// <summary>
         /// Needs row 0, 3 or 6 and a floor one column to the left, directly under where child 0 is
         /// registered at (x - 1, y + 1).
         /// </summary>
         bool CheckForRotate(GameObject Gtemp)
        {
            int x = Getarrayindex(Gtemp).X;
            int y = Getarrayindex(Gtemp).Y;
            if (y == 0 || y == 3 || y==6)
            {
                if (inRange(x - 1, y) && (gLevelEditor.levelobjarray[x - 1, y] != null))
                {
                    if (gLevelEditor.levelobjarray[x - 1, y].GetComponent<ObjectManager>().ObjType == ObjectManager.ObjectType.Floor)
                        return true;
                }
            }
            return false;
        }
}
