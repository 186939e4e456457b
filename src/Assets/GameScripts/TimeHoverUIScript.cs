/*
 * Drives a hovering timer widget for one renovation. Setup binds it to an index (or to the
 * consulted renovation at -1) and a tree ID. Each frame, Update reads the matching deadline from
 * ManagerScript and shows one of four things: the remaining time, an event or help notice, or the
 * completed look. When the renovation's multiplier exceeds 1, the SpeedTimer coroutine replaces
 * the plain countdown with an accelerated one. CollectRenovation is the player's action: on a
 * finished renovation it runs the experience bar, a currency pip, stars and effects, then unbinds
 * the timer; otherwise it opens the rush panel held by RenovationRushUIScript.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TimeHoverUIScript : MonoBehaviour
{
    public HFTextUIHelper progressTimer;
    public Image techTreeIconBG;
    public Image techTreeIcon;
    public Image techTreeStagingIcon;
    public GameObject timer;
    public GameObject completeVFX;
    public RenovationRushUIScript renovationRushUIScript;
    public Button collectButton;
    public Button closeRushButton;
    public Button houseRushButton;

    public Animator anim;
    public RectTransform expFilling;
    public HFTextUIHelper expText;
    public GameObject expBar;

    public GameObject timerMaskVFX;
    public GameObject timerBigVFX;
    public GameObject timerVFX;
    public GameObject heartRushVFX;

    /// <summary>
    /// Particle textures for rush multipliers 2, 4, 8, 16, 32 and 64; SpeedTimer picks one by exact
    /// multiplier, and any other multiplier leaves the textures unchanged.
    /// </summary>
    public Texture Texture2x;
    public Texture Texture4x;
    public Texture Texture8x;
    public Texture Texture16x;
    public Texture Texture32x;
    public Texture Texture64x;

    /// <summary>
    /// Which renovation is shown: -2 means none bound (Update returns early, and a collect resets
    /// to it), -1 means ManagerScript's consulted renovation, and 0 or more indexes Renovations,
    /// Deadlines and HadEvents.
    /// </summary>
    private int renovationIndex = -2;
    /// <summary>
    /// Last remaining time shown by the plain countdown, computed as deadline minus
    /// ManagerScript.S.CurrentTime.
    /// </summary>
    private ulong time;
    /// <summary>
    /// Set once Update sees the deadline pass, cleared by Setup; while set, Update skips the
    /// countdown and only keeps the rush VFX off.
    /// </summary>
    private bool complete = false;
    /// <summary>
    /// Set by Setup and cleared by the next Update that evaluates the timer, so a renovation
    /// already past its deadline at setup shows the complete look directly instead of playing the
    /// Complete animation.
    /// </summary>
    private bool previouslyComplete = false;
    /// <summary>
    /// Experience bar values: progress within the level, the amount to add, and the size of the
    /// level; CollectRenovation fills them before ShowExpBar, and StartIncreaseExp consumes them.
    /// </summary>
    private float currentExp = 0;
    private float gainedExp = 0;
    private float totalExp_Current = 0;
    private int currentLevel = 0;
    private GameObject uiParticleEmitter;
    private GameObject pip;

    /// <summary>
    /// Particle systems under timerVFX whose object names start with "2x"; SpeedTimer swaps their
    /// texture to match the multiplier.
    /// </summary>
    List<UIParticleSystem> VFXTextures = new List<UIParticleSystem>();

    private bool rushVisible;

    /// <summary>
    /// Set when a collect finishes; ShowParticles reads it once and clears it.
    /// </summary>
    private bool finishingRenovation;
    /// <summary>
    /// Prevents a second SpeedTimer from starting; it is cleared at the coroutine's end and in
    /// OnDisable, because StopAllCoroutines skips the coroutine's own reset.
    /// </summary>
    private bool speedTimerRunning;
    /// <summary>
    /// Tree ID from Setup; StartIncreaseExp uses it to choose the level table offset after a
    /// level-up.
    /// </summary>
    private string tree;

    void Awake()
    {
        // The Animator sits on the first child, which Update keeps active.
        anim = transform.GetChild(0).GetComponent<Animator>();

        SetRushVFXActive(false);
        // Adds a PlayAnimationWithSound event at time 0 to each show and hide clip, passing 23 for
        // the show clips and 26 for the hide clips.
        foreach( AnimationClip clip in anim.runtimeAnimatorController.animationClips)
        {
            if(clip.name == "ShowTimer")
            {
                AnimationEvent animEventTestOne  = new AnimationEvent();
                animEventTestOne.functionName = "PlayAnimationWithSound";
                animEventTestOne.intParameter = 23;
                animEventTestOne.time = 0.0f;
                clip.AddEvent(animEventTestOne);
            }
            else if(clip.name == "HideTimer")
            {
                AnimationEvent animEventTestOne  = new AnimationEvent();
                animEventTestOne.functionName = "PlayAnimationWithSound";
                animEventTestOne.intParameter = 26;
                animEventTestOne.time = 0.0f;
                clip.AddEvent(animEventTestOne);
            }
            if(clip.name == "ShowTechTimer")
            {
                AnimationEvent animEventTestOne  = new AnimationEvent();
                animEventTestOne.functionName = "PlayAnimationWithSound";
                animEventTestOne.intParameter = 23;
                animEventTestOne.time = 0.0f;
                clip.AddEvent(animEventTestOne);
            }
            else if(clip.name == "HideTechTimer")
            {
                AnimationEvent animEventTestOne  = new AnimationEvent();
                animEventTestOne.functionName = "PlayAnimationWithSound";
                animEventTestOne.intParameter = 26;
                animEventTestOne.time = 0.0f;
                clip.AddEvent(animEventTestOne);
            }
        }

        IEnumerable<Transform> childList = timerVFX.transform.GetComponentsInChildren<Transform>()
                       .Where(x => x.name.StartsWith("2x"));

        foreach(Transform t in childList){
            VFXTextures.Add(t.GetComponent<UIParticleSystem>());
        }
    }

    /// <summary>
    /// Resolves the rush panel early; if the panel is missing, GetRushUIScript destroys this
    /// object.
    /// </summary>
    private void Start()
    {
        GetRushUIScript();
    }


    /// <summary>
    /// Per-frame state machine: pick the deadline source, then show help, event, completion or
    /// countdown text; rushing additionally locks the buttons.
    /// </summary>
    void Update()
    {
		// Only searches the scene while the reference is null, so after the first hit this is a
		// field check.
		GetRushUIScript();

        if(transform.GetChild(0).gameObject.activeSelf == false){
            transform.GetChild(0).gameObject.SetActive(true);
        }

        // Unbound or already collected timers do nothing further.
        if (renovationIndex == -2)
            return;

        // Deadline source: the friend's deadlines while visiting, the player's own for index 0 or
        // more, and the consulted deadline for -1.
        ulong deadline = 0;
        if (ManagerScript.S.VisitingFriend)
            deadline = ManagerScript.S.FriendProfile.Deadlines[renovationIndex];
        else if (renovationIndex > -1)
            deadline = ManagerScript.S.Deadlines[renovationIndex];
        else
            deadline = ManagerScript.S.ConsultedDeadline;

        if (!complete)
        {
            if (ManagerScript.S.VisitingFriend)
            {
                progressTimer.text = "Help!";
                return;
            }
            else if (renovationIndex > -1 && ManagerScript.S.HadEvents[renovationIndex] == 1)
            {
                progressTimer.text = "Event!";
                GameUIScript.S.UpdateConfirmButton(renovationIndex);
                return;
            }
            else if (deadline < ManagerScript.S.CurrentTime)
            {
                if(previouslyComplete == false){
                    anim.Play("Complete");
                    transform.GetChild(0).gameObject.SetActive(true);
                }else{
                    transform.GetChild(0).gameObject.SetActive(true);
                    timer.SetActive(false);
                    completeVFX.SetActive(true);
                }

                // The finish sound is skipped while the rush panel is rushing.
                if(renovationRushUIScript.Rushing == false)
                    AudioManager.S.PlayUISound(AudioManager.UISoundType.TASK_FINISHED);

                GameUIScript.S.UpdateConfirmButton(renovationIndex);
                closeRushButton.interactable = true;
                // Marking complete makes this branch run once; later frames take the else at the
                // bottom.
                complete = true;
                previouslyComplete = false;
                return;
            }
            else
            {
                if (previouslyComplete == true)
                    previouslyComplete = false;

                if(renovationIndex > -1){
                    // With a multiplier above 1, SpeedTimer owns the text. IsRushed stops a
                    // restart each frame, and OnDisable clears it so re-enabling restarts the fast
                    // countdown.
                    if (ManagerScript.S.Renovations[renovationIndex].Multiplier > 1)
                    {
                        if (!ManagerScript.S.Renovations[renovationIndex].IsRushed)
                        {
                            Debug.Log(DebugInfo.ColorString("ManagerScript.S.Renovations[renovationIndex].Multiplier !! " + ManagerScript.S.Renovations[renovationIndex].Multiplier, Color.yellow));
                            ManagerScript.S.Renovations[renovationIndex].IsRushed = true;
                            if (!speedTimerRunning)
                            {
                                StartCoroutine(SpeedTimer());
                            }
                        }
                    }
                    else
                    {
                        // Plain countdown at multiplier 1.
                        time = deadline - ManagerScript.S.CurrentTime;
                        progressTimer.text = ManagerUIScript.S.FormatTime(time);
                    }
                }// consulting mode
                else{
                    // Consulting mode follows the same rules, using ConsultedRenovation in place
                    // of the indexed record.
                    if (ManagerScript.S.ConsultedRenovation.Multiplier > 1)
                    {
                        if (!ManagerScript.S.ConsultedRenovation.IsRushed)
                        {
                            Debug.Log(DebugInfo.ColorString("ManagerScript.S.Renovations[renovationIndex].Multiplier !! " + ManagerScript.S.ConsultedRenovation.Multiplier, Color.yellow));
                            ManagerScript.S.ConsultedRenovation.IsRushed = true;
                            Debug.Log(DebugInfo.ColorString("SpeedTimer !!", Color.yellow));
                            if (!speedTimerRunning)
                            {
                                StartCoroutine(SpeedTimer());
                            }
                        }
                    }
                    else
                    {
                        Debug.Log(DebugInfo.ColorString("ManagerScript.S.Renovations[renovationIndex].Multiplier !! " + ManagerScript.S.ConsultedRenovation.Multiplier, Color.yellow));
                        time = deadline - ManagerScript.S.CurrentTime;
                        progressTimer.text = ManagerUIScript.S.FormatTime(time);
                    }
                }
            }
        }else{
            SetRushVFXActive(false);
        }

        // Reached only by frames that did not return early; it relocks collect and every rush
        // option while a rush is in progress.
        if(renovationRushUIScript.Rushing){
            collectButton.interactable = false;
            renovationRushUIScript.bloodButton.interactable = false;
            renovationRushUIScript.videoButton.interactable = false;
            renovationRushUIScript.houseRushButton.interactable = false;
        }
    }

    /// <summary>
    /// Shows an accelerated countdown whose display runs multiplier times faster than real time, so
    /// it reaches zero when the real deadline does.
    /// </summary>
    IEnumerator SpeedTimer(){ 
        speedTimerRunning = true;

        // Index -1 reads the consulted renovation; any other value must be a valid index into
        // Renovations.
        int multiplier = (renovationIndex == -1 ? ManagerScript.S.ConsultedRenovation : ManagerScript.S.Renovations[renovationIndex]).Multiplier;

        Debug.Log(DebugInfo.ColorString("SpeedTimer started!!", Color.yellow));

        bool hasTime = true;
        TimeSpan spanSecond = TimeSpan.FromSeconds(1);

        if(multiplier > 1){
            SetRushVFXActive(true);
            for(int i = 0; i < VFXTextures.Count; i++){
                Debug.Log(DebugInfo.ColorString("!!!! " + multiplier, Color.green));
                switch (multiplier){
                    case 2:
                        VFXTextures[i].particleTexture = Texture2x;
                        break;
                    case 4:
                        VFXTextures[i].particleTexture = Texture4x;
                        break;
                    case 8:
                        VFXTextures[i].particleTexture = Texture8x;
                        break;
                    case 16:
                        VFXTextures[i].particleTexture = Texture16x;
                        break;
                    case 32:
                        VFXTextures[i].particleTexture = Texture32x;
                        break;
                    case 64:
                        VFXTextures[i].particleTexture = Texture64x;
                        break;
                }
            }
        }

        ulong fastTime = 0;
        // Remaining time multiplied by the multiplier, treated as milliseconds. Example: 10000 ms
        // left at multiplier 4 gives 40 s on the display, which drops one second every 0.25 s and
        // reaches zero after the same 10 real seconds.
        fastTime = ((renovationIndex > -1 ? ManagerScript.S.Deadlines[renovationIndex] : ManagerScript.S.ConsultedDeadline)-ManagerScript.S.CurrentTime)*(ulong)multiplier;
        TimeSpan time = TimeSpan.FromMilliseconds(fastTime);
        while(hasTime){
            // The subtraction happens before the first display, so the first text is one second
            // below the start (39 s in the example).
            time = time.Subtract(spanSecond);
            progressTimer.text = ManagerUIScript.S.FormatTimeWithSeconds(time);

            // The loop ends once the time reaches zero or below; one more wait runs before exit.
            if(time <= TimeSpan.Zero){
                hasTime = false;
                fastTime = 0;
            }
            
            yield return new WaitForSeconds(1.0f/(float)multiplier);
        }
        Debug.Log(DebugInfo.ColorString("SpeedTimer FINISHED!!", Color.yellow));
        speedTimerRunning = false;
        yield return null;
    }

    /// <summary>
    /// Returns the time elapsed since the Unix epoch in UTC, converting local times to UTC first;
    /// for example, 1970-01-01 00:00:01 UTC gives one second.
    /// </summary>
    private TimeSpan ConvertToTimeSpan(DateTime dateTime)
    {
        var epochDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        var timeSpan = dateTime.ToUniversalTime() - epochDateTime;
        var totalMilliseconds = timeSpan.TotalMilliseconds;
        return TimeSpan.FromMilliseconds(totalMilliseconds);
    }

    /// <param name="unixDateTime">UnixDateTime in milliseconds.</param>
    private DateTime ConvertToDateTime(ulong unixDateTime)
    {
        var epochDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        var timeSpan = TimeSpan.FromMilliseconds(unixDateTime);
        return epochDateTime.Add(timeSpan).ToLocalTime();
    }
    /// <summary>
    /// Inverse of ConvertToDateTime. DateTime subtraction compares ticks only, so the
    /// unspecified-kind epoch behaves as UTC here; the cast to ulong drops fractional milliseconds.
    /// </summary>
    private ulong DateTimeToUnix(DateTime time)
    {
        DateTime epochLocal = new DateTime(1970, 1, 1);
        ulong unixTime = (ulong)(time.ToUniversalTime() - epochLocal).TotalMilliseconds;
        return unixTime;
    }

    private string temp;

    /// <summary>
    /// Rebinds the widget to a renovation and resets its completion flags so the next Update
    /// re-evaluates the deadline.
    /// </summary>
    public void Setup(int index, string tree)
    {
        previouslyComplete = true;
        complete = false;
        expBar.SetActive(false);
        collectButton.gameObject.SetActive(true);
        this.tree = tree;

        Sprite tempSprite = null;
        ManagerScript.S.GetTechTreeIcons(tree, out tempSprite);
        // Tree IDs must have at least three characters; "SCO" and "SCL" prefixes use the staging
        // icon slot, and all other prefixes use the regular one.
        if(tree.Substring(0,3) == "SCO" || tree.Substring(0,3) == "SCL"){
            techTreeIcon.gameObject.SetActive(false);
            techTreeStagingIcon.gameObject.SetActive(true);
            techTreeStagingIcon.sprite = tempSprite;
        }else {
            techTreeIcon.gameObject.SetActive(true);
            techTreeStagingIcon.gameObject.SetActive(false);
            techTreeIcon.sprite = tempSprite;
        }

        renovationIndex = index;
        (renovationIndex == -1 ? ManagerScript.S.ConsultedRenovation : ManagerScript.S.Renovations[renovationIndex]).Tree = tree;
        Focus();

        // Video reduction equals the house-level handicap times the ad rush table entry at
        // CurrentCityID + 1, rounded; for example, 0.5 × 600 gives 300 for FormatTime.
        float temp1 = ManagerScript.S.TableProgression[ManagerScript.S.HouseLvl].RenovationHandicap;
        
        float temp2 = ManagerScript.S.TableAdRushRenovation[ManagerScript.S.CurrentCityID+1];
        int temp3 = Mathf.RoundToInt(temp2*temp1);
        
        GetRushUIScript();
        renovationRushUIScript.videoTimeReduction.text = "- " + ManagerUIScript.S.FormatTime(temp3);

        if (complete)
        {
            completeVFX.SetActive(true);
            timer.SetActive(false);
            expBar.SetActive(false);
        }
        else
        {
            // A fresh timer drops any completion glow and shows the countdown.
            SetGlowOff();
            timer.SetActive(true);
        }
    }

    /// <summary>
    /// Opens or closes the rush panel for the given index; does nothing while visiting a friend.
    /// </summary>
    public void SetupRush(int index){
        
        if (ManagerScript.S.VisitingFriend)
        {
            return;
        }
        renovationIndex = index;

        GetRushUIScript();

        renovationRushUIScript.gameObject.SetActive(true);

        // Shows the panel only for an unfinished renovation whose panel is hidden; every other
        // call hides it, so repeated calls alternate.
        if(!complete && RushVisible == false){
            ShowRushUI();
        }else{
            HideRushUI();
        }   
    }

    /// <summary>
    /// Fades the timer and icons to full alpha over 0.5 s, ignoring Time.timeScale, and re-enables
    /// both buttons.
    /// </summary>
    void Focus()
    {
        GetRushUIScript();

        timer.GetComponent<Image>().CrossFadeAlpha(1f, 0.5f, true);
        techTreeIcon.CrossFadeAlpha(1f, 0.5f, true);
        techTreeStagingIcon.CrossFadeAlpha(1f, 0.5f, true);
        techTreeIconBG.CrossFadeAlpha(1f, 0.5f, true);
        collectButton.interactable = true;
        closeRushButton.interactable = true;
    }

    /// <summary>
    /// Dims the same elements to half alpha and disables the buttons, the reverse of Focus.
    /// </summary>
    public void Unfocus()
    {
        timer.GetComponent<Image>().CrossFadeAlpha(0.5f, 0.5f, true);
        techTreeIcon.CrossFadeAlpha(0.5f, 0.5f, true);
        techTreeStagingIcon.CrossFadeAlpha(0.5f, 0.5f, true);
        techTreeIconBG.CrossFadeAlpha(0.5f, 0.5f, true);
        collectButton.interactable = false;
        closeRushButton.interactable = false;
    }

    public void SetUIActive(bool isActive){
        collectButton.interactable = isActive;
        closeRushButton.interactable = isActive;
    }

    /// <summary>
    /// Does nothing while visiting or without an Animator; otherwise it hides the panel only if
    /// shown, and always refocuses the widget.
    /// </summary>
    public void HideRushUI()
    {
        if (ManagerScript.S.VisitingFriend)
        {
            return;
        }
        
        if (anim != null)
        {
            if (RushVisible)
            {
                RushVisible = false;
                renovationRushUIScript.HideRushUI();
            }
            Focus();
        }
    }

    public void ShowRushUI()
    {
        // The panel is given the index before ShowRushUI so it displays this renovation's data.
        renovationRushUIScript.Setup(renovationIndex);
        RushVisible = true;
        renovationRushUIScript.ShowRushUI();
    }

    public void CancelRushUI()
    {
        GameManagerScript.S.HideRenovationRushUI();
    }

    /// <summary>
    /// When hidden, CollectRenovation either collects or opens the rush panel; when shown,
    /// GameManagerScript closes it.
    /// </summary>
    public void ToggleRushUI()
    {
        if (!RushVisible)
        {
            CollectRenovation();
        }else
        {
            CancelRushUI();
        }
    }

    /// <summary>
    /// Main tap handler. While visiting, it opens the selection window for the friend's
    /// consultation. For a pending event, it opens the event. For a finished renovation, it plays
    /// the rewards and unbinds the timer. Otherwise it opens the rush panel.
    /// </summary>
    public void CollectRenovation()
    {
        // An open selection is cancelled before the cooldown check, so a tap during cooldown still
        // closes it.
        if (GameUIScript.S.GameSelectionUIActive())
        {
            GameUIScript.S.Cancel();
        }

        if (GameUIScript.S.CollectionCooldown)
            return;

        if (ManagerScript.S.VisitingFriend)
        {
            if (!GameUIScript.S.GameSelectionUIActive())
            {
                // While visiting, renovationIndex indexes the friend's Consultations; the entry's
                // Type chooses which selection window opens.
                GameUIScript.S.CurrentRoom = ManagerScript.S.FriendConsultationData.Consultations[renovationIndex].Room;
                GameUIScript.S.CurrentSetType = ManagerScript.S.FriendConsultationData.Consultations[renovationIndex].Set;

                CollectionToolUIScript.CollectionType collectionType =
                            (CollectionToolUIScript.CollectionType)ManagerScript.S.FriendConsultationData.Consultations[renovationIndex].Type;

                if (collectionType == CollectionToolUIScript.CollectionType.furniture)
                {
                    GameUIScript.S.ShowFurnitureSelection(ManagerScript.S.VisitingFriend, ManagerScript.S.FriendConsultationData.Consultations[renovationIndex].Collection2, -1, -2, -1, -1, -1);
                }
                else if (collectionType == CollectionToolUIScript.CollectionType.walls)
                {
                    GameUIScript.S.ShowWallCollectionSelection(ManagerScript.S.VisitingFriend, -1, -2, -1, -1, -1);
                }
                else if (collectionType == CollectionToolUIScript.CollectionType.floors)
                {
                    GameUIScript.S.ShowFloorCollectionSelection(ManagerScript.S.VisitingFriend, -1, -2, -1, -1, -1);
                }
                else if (collectionType == CollectionToolUIScript.CollectionType.breakable)
                {
                    GameUIScript.S.ShowBreakableSelection(ManagerScript.S.VisitingFriend, -2, -1);
                }
            }
            return;
        }

        
        if (renovationIndex > -1)
        {
            // Refreshes the remaining ad count and switches off heart rush VFX on the timer
            // registered for this index.
            renovationRushUIScript.videosRemainingTextUIHelper.text = AdvertisementManager.S.GetNumAdsLeftToWatch(renovationIndex).ToString();
            collectButton.gameObject.SetActive(true);
            GameManagerScript.S.HoveringTimers[renovationIndex].GetComponent<TimeHoverUIScript>().PlayHeartRushVFX(false);

            if (ManagerScript.S.HadEvents[renovationIndex] == 1)
            {
                // Event IDs starting with "P" pass true to ShowRenovationEvent.
                GameUIScript.S.ShowRenovationEvent(renovationIndex, ManagerScript.S.EventIDs[renovationIndex], ManagerScript.S.EventIDs[renovationIndex].Substring(0,1) == "P" ? true : false);
                return;
            }

            if (complete)
            {
                
                // The cooldown and TempDisable are set first, so further taps during the reward
                // animation stop at the cooldown check.
                GameUIScript.S.CollectionCooldown = true;
                PlayerInterfaceScript.S.TempDisable = true;

                RenovationInProgress temp = ManagerScript.S.Renovations[renovationIndex];

                int idIndex = temp.Collection;

                // A Collection of 10000 or more carries its collection index in the ten-thousands:
                // 23456 gives 2, while anything below 10000 gives 0.
                if (idIndex >= 10000)
                {
                    idIndex = Mathf.FloorToInt(temp.Collection / 10000f);
                }
                else
                {
                    idIndex = 0;
                }

                int tempInt = -1;
                string tempID = string.Empty;
                MetaData tempMetaData = new MetaData();

                // Types 1, 3 and 2 read furniture, floor and wall metadata; the unlocked ability
                // is the first whose first five characters match the required ID.
                if (temp.Type == 1)
                {
                    MetaDataType tempMetaDataType = new MetaDataType();
                    int fblank = 0;
                
                    ManagerScript.S.GetMetaData(GameManagerScript.S.CurrentTemplate.Rooms[temp.Room].Props[temp.Set].Collections[idIndex].FurnitureIndex, out tempMetaData);
                    ManagerScript.S.GetMetaDataType(tempMetaData.metaTypeID, out tempMetaDataType, idIndex, tempMetaData.size, ref fblank);
                    tempInt = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Substring(0,5) == tempMetaDataType.requiredIDs[0].Substring(0,5));
                    tempID = tempMetaData.requiredUnlockedID;
                }
                else if (temp.Type == 3)
                {
                    ManagerScript.S.GetMetaData(GameManagerScript.S.CurrentTemplate.Rooms[temp.Room].FloorCollection[0].StructureIndex, out tempMetaData);
                    tempInt = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Substring(0,5) == tempMetaData.requiredUnlockedID.Substring(0,5));
                    tempID = tempMetaData.requiredUnlockedID;
                }
                else if (temp.Type == 2)
                {
                    ManagerScript.S.GetMetaData(GameManagerScript.S.CurrentTemplate.Rooms[temp.Room].WallCollection[0].StructureIndex, out tempMetaData);
                    tempInt = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Substring(0,5) == tempMetaData.requiredUnlockedID.Substring(0,5));
                    tempID = tempMetaData.requiredUnlockedID;
                }

                int nextTableLevelByLvl = 0;
                

                if (tempInt > -1)
                {
                    // Characters 5 to 7 of the ability ID hold a three-digit level, so "004" gives
                    // level 4. Tier 2 adds 3 and tier 3 adds 6 to pick the table row, unless the
                    // lookup fails or the ID starts with SCO or SCL; level 4 at tier 2 uses row 7.
                    currentLevel = int.Parse(ManagerScript.S.UnlockedAbilities[tempInt].Substring(5, 3));
                    nextTableLevelByLvl = currentLevel;

                    Ability ability = new Ability();
                    bool success = ManagerScript.S.Abilities.TryGetValue(ManagerScript.S.UnlockedAbilities[tempInt], out ability);
                    
                    if (success && ManagerScript.S.UnlockedAbilities[tempInt].Substring(0, 3) != "SCO" && ManagerScript.S.UnlockedAbilities[tempInt].Substring(0, 3) != "SCL")
                        switch (ability.Tier)
                        {
                            case 1:
                                nextTableLevelByLvl += 0;
                                break;

                            case 2:
                                nextTableLevelByLvl += 3;
                                break;

                            case 3:
                                nextTableLevelByLvl += 6;
                                break;
                        }

                    // Progress is the level size minus the NextLevel entry for that ability; the
                    // gain comes from this renovation's experience escrow.
                    currentExp = ManagerScript.S.TableLevelExp[nextTableLevelByLvl].ExpNeeded - ManagerScript.S.NextLevel[tempInt];
                    gainedExp = ManagerScript.S.ExpEscrow[renovationIndex];
                    totalExp_Current = ManagerScript.S.TableLevelExp[nextTableLevelByLvl].ExpNeeded;
                }
                else
                {
                    // Without a matching unlocked ability, the bar uses fixed values: half full,
                    // 80 added, level 0.
                    currentExp = 50;
                    gainedExp = 80;
                    totalExp_Current = 100;
                    currentLevel = 0;
                }


                expText.text = GameTextManager._instance.GetText("level", GameTextManager.GameTextType.game, "Level ") + " " + currentLevel;

                collectButton.gameObject.SetActive(false);
                
                Debug.Log(DebugInfo.ColorString("!! call  ShowExpBar on : " + renovationIndex, Color.yellow));
                ShowExpBar();

                // The pip is loaded from Resources and parented under the animated child's "Icon";
                // a gain of 1500 reads "+1.5k".
                pip = Instantiate(Resources.Load<GameObject>("UI/AddCurrency"));
                pip.transform.SetParent(anim.transform.Find("Icon"), false);
                pip.GetComponent<Text>().text = "+" + TruncatePipAmount((int)gainedExp);
                pip.GetComponent<Animator>().Play("Add");

                // Stars appear when CheckGetStars accepts the saved renovation with the same room,
                // set and type; any previous emitter is destroyed first.
                if (ManagerUIScript.S.CheckGetStars(ManagerScript.S.SaveState.Renovations.FindIndex(x => 
                    x.Room == temp.Room && x.Set == temp.Set && x.Type == temp.Type)))
                {
                    if (uiParticleEmitter != null)
                        Destroy(uiParticleEmitter);

                    ShowStartsParticles();
                }

                // The neighbourhood and checklist are reset only when no event was flagged, and
                // the flag is then cleared in either case.
                if (ManagerScript.S.HadEvents[renovationIndex] == 0)
                {
                    ManagerScript.S.Renovations[renovationIndex].Neighborhood = -1;
                    ManagerUIScript.S.ResetChecklist();
                }

                ManagerScript.S.HadEvents[renovationIndex] = 0;

                // Unbinding makes Update return early from the next frame on.
                renovationIndex = -2;

                SetRushVFXActive(false);

                ShowFx(tempID);

                finishingRenovation = true;
            }
            else
            {
                // Unfinished renovation: buttons are re-enabled and GameManagerScript opens the
                // rush panel.
                SetUIActive(true);
                GameManagerScript.S.ShowRenovationRushUI(renovationIndex);
            }
        }
        else
        {
            // Consulted renovation: same reward flow without an experience gain; 0 of 100 with 0
            // gained makes StartIncreaseExp skip the fill and just hide after its pauses.
            if (complete)
            {
                GameUIScript.S.CollectionCooldown = true;
                PlayerInterfaceScript.S.TempDisable = true;

                RenovationInProgress temp = ManagerScript.S.ConsultedRenovation;

                int idIndex = temp.Collection;

                if (idIndex >= 10000)
                {
                    idIndex = Mathf.FloorToInt(temp.Collection / 10000f);
                }
                else
                {
                    idIndex = 0;
                }

                MetaData tempMetaData = new MetaData ();
                string tempID = string.Empty;
                
                if (temp.Type == 1)
                {
                    ManagerScript.S.GetMetaData(GameManagerScript.S.CurrentTemplate.Rooms[temp.Room].Props[temp.Set].Collections[idIndex].FurnitureIndex, out tempMetaData);
                    tempID = tempMetaData.requiredUnlockedID;
                }
                else if (temp.Type == 3)
                {
                    ManagerScript.S.GetMetaData(GameManagerScript.S.CurrentTemplate.Rooms[temp.Room].FloorCollection[0].StructureIndex, out tempMetaData);
                    tempID = tempMetaData.requiredUnlockedID;
                }
                else if (temp.Type == 2)
                {
                    ManagerScript.S.GetMetaData(GameManagerScript.S.CurrentTemplate.Rooms[temp.Room].WallCollection[0].StructureIndex, out tempMetaData);
                    tempID = tempMetaData.requiredUnlockedID;
                }


                currentExp = 0;
                gainedExp = 0;
                totalExp_Current = 100;
                currentLevel = 0;

                expText.text = GameTextManager._instance.GetText("completeButton", GameTextManager.GameTextType.game, "Complete!");

                collectButton.gameObject.SetActive(false);

                Debug.Log(DebugInfo.ColorString(" anim.Play(\"ShowTechTimer\");", Color.yellow));
                ShowExpBar();

                if (ManagerUIScript.S.CheckGetStars(ManagerScript.S.SaveState.Renovations.FindIndex(x =>
                    x.Room == temp.Room && x.Set == temp.Set && x.Type == temp.Type)))
                {
                    if (uiParticleEmitter != null)
                        Destroy(uiParticleEmitter);

                    ShowStartsParticles();
                }

                ManagerScript.S.ConsultedHadEvent = 0;

                renovationIndex = -2;
                SetRushVFXActive(false);

                ShowFx(tempID);

                finishingRenovation = true;
            }
            else
            {
                SetUIActive(true);
                GameManagerScript.S.ShowRenovationRushUI(renovationIndex);
                // This branch marks the panel visible itself, unlike the indexed branch above.
                RushVisible = true;
            }
        }
    }

    /// <summary>
    /// Shortens positive amounts with one decimal: 999 gives "999", 1000 gives "1000" since the
    /// comparison is strict, 1500 gives "1.5k" and 2500000 gives "2.5m"; zero or negative gives
    /// "0". The "F1" format follows the current culture's decimal separator.
    /// </summary>
    public string TruncatePipAmount(int amount)
    {
        if (amount > 0)
        {
            
            int roundedAmount = Mathf.RoundToInt((float)amount);
            if (roundedAmount > 1000000)
            {
                return (roundedAmount / 1000000.0f).ToString("F1")+"m";
            }
            if (roundedAmount > 1000)
            {
                return (roundedAmount / 1000.0f).ToString("F1")+"k";
            }
            return roundedAmount.ToString();
        }
        return "0";
    }

    /// <summary>
    /// After 0.1 s, sends the star emitter's particles to the collect target once per finished
    /// collect, then clears the flag.
    /// </summary>
    IEnumerator ShowParticles()
    {
        yield return new WaitForSeconds(0.1f);
        if (finishingRenovation)
        {
            if (uiParticleEmitter != null)
            {
                uiParticleEmitter.GetComponent<SoftCurrencyCollectIconScript>().Collect(UIParticleManager.PARTICLE_TYPE.STAR);
            }
            finishingRenovation = false;
        }
    }

    /// <summary>
    /// Needs a renovationIndex of 0 or more. StopAllCoroutines ends every coroutine on this
    /// behaviour, including exp bar and icon reset ones, before restarting the fast countdown; at
    /// multiplier 1 nothing changes.
    /// </summary>
    public void ResetSpeedTimer(){
        if (ManagerScript.S.Renovations[renovationIndex].Multiplier > 1)
        {
            StopAllCoroutines();
            StartCoroutine(SpeedTimer());
        }
    }

    public bool RushVisible
    {
        get { return rushVisible; }
        set { rushVisible = value; }
    }

    public void PlayCompleteLoop()
    {
        completeVFX.SetActive(true);
        timer.SetActive(false);
    }


    /// <summary>
    /// The mask and the particle VFX are always toggled together.
    /// </summary>
    public void SetRushVFXActive(bool isActive)
    { 
        timerMaskVFX.SetActive(isActive);
        timerVFX.SetActive(isActive);
    }

    /// <summary>
    /// Animates the experience bar in steps of 1% of the level size every 0.01 s, rolling over
    /// levels when the gain is large enough, then hides the timer.
    /// </summary>
    public IEnumerator StartIncreaseExp()
    {
        float finalExp = currentExp;
        float increaseAmount = 0;

        if (RushVisible)
        {
            GameManagerScript.S.HideRenovationRushUI();
        }

        // No level-up: fill from current to current plus gained; 50 of 100 with 30 gained takes
        // about 30 steps.
        if (currentExp + gainedExp < totalExp_Current)
        {
            increaseAmount = totalExp_Current / 100.0f;
            while (finalExp < currentExp + gainedExp)
            {
                if (currentExp + gainedExp - finalExp > increaseAmount)
                {
                    finalExp += increaseAmount;
                }
                else
                {
                    finalExp = currentExp + gainedExp;
                    break;
                }
                expFilling.GetComponent<Image>().fillAmount = finalExp / totalExp_Current;
                yield return new WaitForSeconds(0.01f);
            }
            yield return new WaitForSeconds(0.5f);
            anim.Play("HideTechTimer");
        }
        else
        {
            // Each pass fills the bar to the top, raises the level and carries the remainder into
            // the next level's size.
            while (currentExp + gainedExp >= totalExp_Current)
            {
                increaseAmount = totalExp_Current / 100.0f;
                while (finalExp < totalExp_Current)
                {
                    if (totalExp_Current - finalExp > increaseAmount)
                    {
                        finalExp += increaseAmount;
                    }
                    else
                    {
                        finalExp = totalExp_Current;
                        break;
                    }
                    expFilling.GetComponent<Image>().fillAmount = finalExp/totalExp_Current;
                    yield return new WaitForSeconds(0.01f);
                }

                currentLevel += 1;


                expText.text = GameTextManager._instance.GetText("level", GameTextManager.GameTextType.game, "Level ") + " " + currentLevel;
                // Removes what was needed to finish the level: 50 of 100 with 80 gained leaves 30
                // for the next level.
                gainedExp -= (totalExp_Current - currentExp);//consult renovation
                
                // Next level size: rows offset by 3 or 4 for the listed trees, or the plain level
                // row otherwise.
                switch (tree)
                {
                    case "PAM03":
                    case "TIL02":
                    case "CAR03":
                    case "ELE02":
                    case "SPE02":
                        totalExp_Current = ManagerScript.S.TableLevelExp[currentLevel + 3].ExpNeeded;
                        break;
                    case "PAM04":
                    case "TIL03":
                    case "CAR04":
                    case "ELE03":
                    case "SPE03":
                        totalExp_Current = ManagerScript.S.TableLevelExp[currentLevel + 4].ExpNeeded;
                        break;
                    default:
                        totalExp_Current = ManagerScript.S.TableLevelExp[currentLevel].ExpNeeded;
                        break;                        
                }

                currentExp = 0;
            }

            // Fills the leftover gain on the new level's bar, starting from empty.
            finalExp = 0;

            increaseAmount = totalExp_Current / 100.0f;
            while (finalExp < gainedExp)
            {
                if (gainedExp - finalExp > increaseAmount)
                {
                    finalExp += increaseAmount;
                }
                else
                {
                    finalExp = gainedExp;
                    break;
                }
                expFilling.GetComponent<Image>().fillAmount = finalExp / totalExp_Current;
                yield return new WaitForSeconds(0.01f);
            }
            yield return new WaitForSeconds(0.5f);
            anim.Play("HideTechTimer");
        }
        yield return new WaitForSeconds(0.5f);
        
        anim.Play("HideTechTimer");
    }

    public void PlayHeartRushVFX(bool on = true)
    {
        heartRushVFX.SetActive(on);
    }

    /// <summary>
    /// Restores the collect button and asks GameManagerScript to deactivate the timer for the
    /// current renovationIndex.
    /// </summary>
    public void HideSelf()
    {
        GameUIScript.S.ResetRenovationIcons();
        collectButton.gameObject.SetActive(true);
        GameManagerScript.S.SetTimerActive(renovationIndex, false);
    }

    /// <summary>
    /// Started on this behaviour, so OnDisable's StopAllCoroutines also ends the icon reset.
    /// </summary>
    public void AnimationFinished()
    {
        StartCoroutine(GameManagerScript.S.ResetRenovationIcons(true));
    }
    public void SetGlowOff()
    {
        completeVFX.SetActive(false);
    }
    public void ButtonFeedback()
    {
        ManagerUIScript.S.ButtonPop(gameObject.GetComponent<RectTransform>());
    }
    public void StopHeartRushVFX()
    {
        PlayHeartRushVFX(false);
    }

    /// <summary>
    /// Call only after the exp fields are set; the fill starts at current/total (50/100 shows half)
    /// and marks ManagerScript's timer as animating.
    /// </summary>
    void ShowExpBar()
    {
        Debug.Log(DebugInfo.ColorString(" anim.Play(\"ShowTechTimer\");", Color.yellow));
        expFilling.GetComponent<Image>().fillAmount = currentExp / totalExp_Current;
        expBar.SetActive(true);
        ManagerScript.S.timerAnimating = true;
        anim.Play("ShowTechTimer");
    }

    /// <summary>
    /// Lazily finds the "RenovationRush" object. If it is absent, this widget is destroyed and null
    /// is returned, because Unity's Destroy takes effect only at the end of the frame.
    /// </summary>
    public RenovationRushUIScript GetRushUIScript()
    {
        if (renovationRushUIScript == null)
        {
            GameObject temp = GameObject.Find("RenovationRush");
            if (temp != null)
            {
                renovationRushUIScript = temp.GetComponent<RenovationRushUIScript>();
            }
            
            if (renovationRushUIScript == null)
            {
                Debug.Log(DebugInfo.ColorString("Could not find RenovationRushUIScript in TimeHoverUIScripte !!!!!!", Color.magenta));
                Destroy(transform.gameObject);
            }
        }
        return renovationRushUIScript;
    }



    /// <summary>
    /// Converts the widget's rect centre to world space, divides by the canvas scale factor for the
    /// particle manager, and spawns five stars with a sound.
    /// </summary>
    private void ShowStartsParticles(){
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        var selfPos = rectTransform.TransformPoint(rectTransform.rect.center) / UIParticleManager.S.canvas.scaleFactor;
        AudioManager.S.PlayUISound(AudioManager.UISoundType.OFFER_ADDED);
        UIParticleManager.S.SpawnParticle(UIParticleManager.PARTICLE_TYPE.STAR, selfPos, 5);
    }

    /// <summary>
    /// Places the effect at the widget's screen position projected at depth 10; the ID needs at
    /// least three characters, and SCO or SCL prefixes get sparkles while others get confetti.
    /// </summary>
    void ShowFx(string requiredUnlockedID)
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 10));
        if(requiredUnlockedID.Substring(0,3) == "SCO" || requiredUnlockedID.Substring(0,3) == "SCL"){
            Instantiate(Resources.Load<GameObject>("VFX/FX_Sparkle_03_Falling"), pos, Quaternion.identity);
        }else{
            Instantiate(Resources.Load<GameObject>("VFX/FX_Cloud_Confetti_1"), pos, Quaternion.identity);
        }
    }

    void OnDisable(){
        // Clears IsRushed so that Update restarts SpeedTimer when the widget is enabled again.
        if(ManagerScript.S.Renovations != null && ManagerScript.S.Renovations.Count > 0 && renovationIndex > -1 && ManagerScript.S.Renovations[renovationIndex] != null){
            ManagerScript.S.Renovations[renovationIndex].IsRushed = false;
        }

        // Plays every clip from its start on the Animator before the widget goes inactive.
        foreach(AnimationClip clip in anim.runtimeAnimatorController.animationClips)
        {
            anim.Play(clip.name, -1, 0f);
        }

        SetRushVFXActive(false);
        // Stops SpeedTimer and any other coroutines, so the running flag must be reset here by
        // hand.
        StopAllCoroutines();
        speedTimerRunning = false;
        ManagerScript.S.RenovationsCheck();
    }
}
