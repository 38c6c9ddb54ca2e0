/*
 * Represents one car in the garage carousel: a button whose selected state is the visibility of a
 * marker image. It also holds the scroll positions computed for it and a set of status icons. The
 * garage reads width for layout, hooks onClick, and calls SetIndicators whenever credits or gifts
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GarageCarouselItem : MonoBehaviour
{
    public Image selectedMarker;
    public Image locked;
    public Image canUnlock;
    public Image reward;
    public Image share;
    public Image selectable;
    Button btn;

    public float width { get { return GetComponent<Button>().rectTransform().rect.width; } }

    public int index { get; set; }
    public float position { get; set; }
    public float normalizedPosition { get; set; }

    public bool selected
    {
        get { return selectedMarker.isActiveAndEnabled; }
        set { selectedMarker.Activate(value); }
    }

    public Button.ButtonClickedEvent onClick { get { return btn.onClick; } }

    void Awake()
    {
        btn = GetComponent<Button>();
        selectedMarker.Activate(false);
    }

    /// <summary>
    /// Clears every icon, then shows selectable for an unlocked car. Otherwise it shows the lock
    /// for a Locked car plus at most one marker: video gift first, then share gift, then
    /// can-afford.
    /// </summary>
    public void SetIndicators(Car.GameState state, bool canUnlock, bool isVideoGift, bool isShareGift)
    {
        locked.Activate(false);
        this.canUnlock.Activate(false);
        reward.Activate(false);
        share.Activate(false);
        selectable.Activate(false);

        if (state != Car.GameState.Unlock)
        {
            if (state == Car.GameState.Locked)
            {
                locked.Activate();
            }
            if (isVideoGift)
            { // ставим на последний замок
                reward.Activate();
            }
            else if (isShareGift)
            { // ставим на последний замок

                share.Activate();
            }
            else
            {
                if (canUnlock)
                {
                    this.canUnlock.Activate();
                }
            }
        }
        else
        {
            selectable.Activate();
        }
    }
}
