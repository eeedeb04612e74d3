/*
 * Base popup that exposes yes, no and cancel callbacks; ShowPopup and HidePopup both route through
 * Show, which subclasses override and which does nothing here. The callbacks are cleared on
 * destroy.
 */
using UnityEngine;

namespace ralnelin {
    public abstract class UIPopup : MonoBehaviour {
        public System.Action OnYesEvent;
        public System.Action OnNoEvent;
        public System.Action OnCancleEvent;

        protected virtual void OnDestroy()
        {
            OnYesEvent = null;
            OnNoEvent = null;
            OnCancleEvent = null;
        }

        public virtual void ShowPopup()
        {
            this.Show(true);
        }

        public virtual void HidePopup()
        {
            this.Show(false);
        }

        protected virtual void Show(bool show)
        {

        }
    }
}
