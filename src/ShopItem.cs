/*
 * Base shop entry that shows its item either on a mannequin, whose texture goes into skinImage, or
 * through a plain image. Initialize runs from both Start and OnEnable but acts once per play
 * session. It creates a mannequin when none is assigned, then raises InitializeEvent with whether
 * a mannequin exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShopItem : MonoBehaviour {
    
    public RawImage skinImage;
    
    public bool useMannequin = true;

    [ConditionalHide("useMannequin", true)]
    public Camera camera;
    [ConditionalHide("useMannequin", true)]
    public Transform mannequinTarget;
    
    [ConditionalHide("useMannequin", true)]
    public bool setAnimationBool;
    [ConditionalHide("useMannequin", true)]
    public string animationBoolToSet;
    
    [ConditionalHide("useMannequin", true)]
    public bool setAnimationTrigger;
    [ConditionalHide("useMannequin", true)]
    public string animationTriggerToSet;

    [ConditionalHide("useMannequin", true)]
    public bool freezeMannequin = false;
    
    public Action<bool> InitializeEvent;
    
    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public Mannequin mannequin;
    
    [NonSerialized]
    protected bool initialized = false;
    
    public virtual void Initialize() {
        if (!initialized) {
            // Outside play mode the flag stays false, so edit-time calls run the setup again each
            // time.
            if (Application.isPlaying) {
                initialized = true;
            }
            if (useMannequin) {
                if (mannequin == null) {
                    Mannequin.CreateMannequin(this);
                }
                if (mannequin != null) {
                    skinImage.texture = mannequin.texture;
                }
            }
            if (InitializeEvent != null) {
                // Listeners get false when mannequin creation left the field empty or the item
                // doesn't use one.
                InitializeEvent(mannequin != null);
            }
        }
    }
    /// <summary>
    /// Creates a mannequin only when none is assigned and none is among the children, inactive
    /// children included.
    /// </summary>
    public void CheckMannequins() {
        if (useMannequin) {
            Mannequin[] mannequins = GetComponentsInChildren<Mannequin>(true);
            if (mannequin == null && mannequins.Length == 0) {
                Mannequin.CreateMannequin(this);
            }
        }
    }

    public void Start() {
        Initialize();
    }

    void OnEnable() {
        Initialize();
    }
}
