using System;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HouseScratchTests
{
    static readonly List<string> thrown = new List<string>();
    static HouseScratchTests() { Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) thrown.Add(text); }; }
    static void Wait() { EngineHost.RunUntil(() => !CameraManagerScript.S.IsAutoMove); EngineHost.Run(3); }
    static void Try(string what, Action a) { thrown.Clear(); try { a(); Wait(); } catch (Exception e) { thrown.Add(e.ToString()); } Console.WriteLine("SCR " + what + " -> " + GameUIScript.S.CurrentUIState + " room " + GameUIScript.S.CurrentRoom + (thrown.Count > 0 ? " EXC " + string.Join(" | ", thrown).Replace("\n", " ").Substring(0, Math.Min(600, string.Join(" | ", thrown).Length)) : "")); }
    static void Feed(EasyTouch.EvtType t, Vector3 world, Vector2 delta = default, float pinch = 0, float twist = 0, int touches = 1)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        Gesture g = new Gesture { position = s, startPosition = s, deltaPosition = delta, deltaPinch = pinch, twistAngle = twist, deltaTime = 0.1f, touchCount = touches };
        EasyTouch.Feed(EasyTouch.EvtType.On_TouchStart, g);
        EasyTouch.Feed(t, g);
    }

    [Fact]
    public void Explore()
    {
        TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        m.SaveState = m.HouseManagerSetupStartingHouseRenovations(0, 3);
        m.Owned = true;
        ManagerUIScript.S.QuickGoto(0, 3, false);
        EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "House" && GameManagerScript.S.doneLoading);
        EngineHost.Run(5);
        GameUIScript ui = GameUIScript.S; GameManagerScript h = GameManagerScript.S;
        Vector3 c = new Vector3(3, 0, 2);
        Try("pinch ext", () => Feed(EasyTouch.EvtType.On_Pinch, c, pinch: 10, touches: 2));
        Try("drag ext", () => Feed(EasyTouch.EvtType.On_Drag, c, new Vector2(30, 5)));
        Try("twist ext", () => Feed(EasyTouch.EvtType.On_Twist, c, twist: 10, touches: 2));
        Try("drag2 ext", () => Feed(EasyTouch.EvtType.On_Drag2Fingers, c, new Vector2(30, 5), touches: 2));
        Try("H ext->eye", ui.CameraStateHorizontalTransfer);
        Try("pinch eye", () => Feed(EasyTouch.EvtType.On_Pinch, c, pinch: 10, touches: 2));
        Try("drag2 eye", () => Feed(EasyTouch.EvtType.On_Drag2Fingers, c, new Vector2(30, 5), touches: 2));
        Try("drag eye", () => Feed(EasyTouch.EvtType.On_Drag, c, new Vector2(30, 5)));
        Try("H eye->ext", ui.CameraStateHorizontalTransfer);
        Try("V ext->int", ui.CameraStateVerticalTransfer);
        Try("pinch int", () => Feed(EasyTouch.EvtType.On_Pinch, c, pinch: 10, touches: 2));
        Try("drag2 int", () => Feed(EasyTouch.EvtType.On_Drag2Fingers, c, new Vector2(30, 5), touches: 2));
        Try("H int->top", ui.CameraStateHorizontalTransfer);
        Try("drag top", () => Feed(EasyTouch.EvtType.On_Drag, c, new Vector2(30, 5)));
        Try("drag2 top", () => Feed(EasyTouch.EvtType.On_Drag2Fingers, c, new Vector2(30, 5), touches: 2));
        Try("pinch top", () => Feed(EasyTouch.EvtType.On_Pinch, c, pinch: 10, touches: 2));
        Try("longtap top", () => Feed(EasyTouch.EvtType.On_LongTap, new Vector3(4.5f, 0, 1.5f)));
        Try("H room->inner", ui.CameraStateHorizontalTransfer);
        Try("pinch inner", () => Feed(EasyTouch.EvtType.On_Pinch, c, pinch: 10, touches: 2));
        Try("drag inner", () => Feed(EasyTouch.EvtType.On_Drag, c, new Vector2(30, 5)));
        Try("H inner->room", ui.CameraStateHorizontalTransfer);
        Try("pinch room", () => Feed(EasyTouch.EvtType.On_Pinch, c, pinch: 10, touches: 2));
        Try("drag2 room", () => Feed(EasyTouch.EvtType.On_Drag2Fingers, c, new Vector2(30, 5), touches: 2));
        Try("beforeafter", h.ToggleBeforeAfter);
        Try("beforeafter2", h.ToggleBeforeAfter);
        Try("viewpanel room", ui.ToggleViewPanel);
        Try("viewpanel int", ui.ToggleViewPanel);
        Try("hideroof", ui.ViewHideRoof);
        Try("hideroof2", ui.ViewHideRoof);
        Try("floor up", () => h.MoveToFloor(1));
        Try("floor down", () => h.MoveToFloor(-1));
        Try("MoveCameraBetweenFloors", h.MoveCameraBetweenFloors);
        Try("showroomtech", () => ui.ShowRoomTech(0));
        Try("cancel", ui.Cancel);
        EngineHost.Run(100);
        GameSelectionUIScript sel = ui.gameSelectionUIScript;
        Func<string> st = () => "lvl " + sel.Level + " confirm " + sel.confirmRenoButton.interactable + "/" + sel.confirmRenoButton.gameObject.activeInHierarchy + " cards " + sel.renoSelectionList.GetComponentsInChildren<SelectionButtonScript>().Length + " tabs " + sel.techSelectionList.GetComponentsInChildren<SelectionTabScript>().Length;
        Try("goto kitchen", () => { ui.CurrentRoom = 1; h.DirectToRoom(); });
        Try("furniture sel", () => { ui.CurrentSetType = 0; ui.ShowFurnitureSelection(); });
        EngineHost.Run(30); Console.WriteLine("SCR " + st());
        Try("furniture card", () => sel.renoSelectionList.GetComponentInChildren<SelectionButtonScript>().ClickButton());
        EngineHost.Run(150); Console.WriteLine("SCR " + st());
        Try("furniture card2", () => sel.renoSelectionList.GetComponentInChildren<SelectionButtonScript>().ClickButton());
        EngineHost.Run(150); Console.WriteLine("SCR " + st());
        Try("furniture confirm", () => sel.confirmRenoButton.Press());
        EngineHost.Run(60);
        Console.WriteLine("SCR renos " + string.Join(",", m.Renovations.ConvertAll(r => r.Room + "/" + r.Type + "/" + r.Set + "/" + r.Collection)));
        EngineHost.Run(100);
        Try("floor sel", () => ui.ShowFloorCollectionSelection());
        EngineHost.Run(30); Console.WriteLine("SCR " + st());
        Try("cancel", ui.Cancel);
        EngineHost.Run(100);
        Try("goto bedroom", () => { ui.CurrentRoom = 2; h.DirectToRoom(); });
        Try("reno tech", () => ui.ShowRoomTech(0));
        EngineHost.Run(30); Console.WriteLine("SCR " + st());
        Try("cancel", ui.Cancel);
        EngineHost.Run(100);
        Try("staging", () => ui.ShowRoomTech(2));
        EngineHost.Run(30); Console.WriteLine("SCR " + st());
        Try("staging tab", () => sel.techSelectionList.GetComponentInChildren<SelectionTabScript>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke());
        EngineHost.Run(60); Console.WriteLine("SCR " + st());
        Try("cancel4", ui.Cancel);
        EngineHost.Run(100);
        Try("list", ui.ListHouseButtonClicked);
        Try("listhouse", ui.ListHouse);
        EngineHost.Run(100);
        Try("offers", ui.ShowOfferUI);
        Try("back", ui.Back);
        EngineHost.Run(20);
    }
}
