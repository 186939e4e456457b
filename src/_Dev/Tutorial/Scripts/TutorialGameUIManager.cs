/*
 * Records which camera view the tutorial is in and, when asked for a horizontal view change, calls
 * the TutorialGameManager method that leaves that view. Transition methods such as Room_EyeToRoom
 * write the new state back through CurrentUIState, so this class only dispatches. Requests are
 * ignored while the camera manager reports IsAutoMove.
 */
using UnityEngine;

public class TutorialGameUIManager : MonoBehaviour {

    public enum UIState
    {
        Exterior,
        Interior,
        Room,
        Exterior_Eye,
        Interior_TopDown,
        Room_Eye,
        Room_Inner,
        Room_Person
    }

    //============================
    // External reference
    //============================
    public TutorialCameraManagerScript currentTCameraManagerScript;

    public TutorialGameManager currentTGameManager;

    //============================
    // Private variables
    //============================
    private UIState currentUIState;

    //============================
    // Public variables
    //============================

    public UIState CurrentUIState
    {
        get
        {
            return currentUIState;
        }
        set
        {
            currentUIState = value;
        }
    }

	void Awake () {
	}

    // Update is called once per frame
    void Update () {
    }

    void Start()
    {
    }

    public void CameraStateHorizontalTransfer() {

        if (!currentTCameraManagerScript.IsAutoMove)
        {
            // Every one of the eight UIState values has a case, and each calls the manager method
            // that exits that state.
            switch (currentUIState)
            {
                case UIState.Exterior:
                    currentTGameManager.ExteriorToExterior_Eye();
                    break;
                case UIState.Interior:
                    currentTGameManager.InteriorToInterior_TopDown();
                    break;
                case UIState.Interior_TopDown:
                    currentTGameManager.Interior_TopDownToInterior();
                    break;
                case UIState.Exterior_Eye:
                    currentTGameManager.Exterior_EyeToExterior();
                    break;
                case UIState.Room:
                    currentTGameManager.RoomToRoom_Inner();
                    break;
                case UIState.Room_Eye:
                    currentTGameManager.Room_EyeToRoom();
                    break;
                case UIState.Room_Inner:
                    currentTGameManager.Room_InnerToRoom();
                    break;
                case UIState.Room_Person:
                    currentTGameManager.Room_PersonToRoom();
                    break;
            }
        }
    }
}
