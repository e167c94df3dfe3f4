/*
 * Shows the party's alerts as clickable icons under Directory and keeps Elements paired with
 * Instance.Party.Alerts. Initialize rebuilds icons for alerts with no running Routine. Move is a
 * coroutine that slides a new alert's icon through Preview, then hands it to Directory and
 * Elements and clears alert.Routine. previewCount and previewWaiting are shared by all running
 * Move coroutines to stagger them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
    public class UIAlerts : MonoBehaviour
    {
        public UIAlertsElement Element;
        public Transform Directory;
        public Transform Preview;

        /// <summary>
        /// previewCount counts icons currently sliding; previewWaiting counts icons hidden and
        /// waiting their turn.
        /// </summary>
        [NonSerialized]
        int previewCount;
        [NonSerialized]
        int previewWaiting;

        /// <summary>
        /// One entry per icon placed in Directory; Refresh, Remove and the target position in Move
        /// all rely on it.
        /// </summary>
        [NonSerialized]
        internal List<UIAlertsElement> Elements;

        internal void Initialize()
        {
            if(Elements != null)
            {
                foreach(UIAlertsElement x in Elements)
                    Destroy(x.gameObject);
            }

            Elements = new List<UIAlertsElement>();

            try
            {
                Instance.Party.Alerts.RemoveAll(x => x == null);
                // Alerts with a Routine are skipped, because Move adds their icon itself when its
                // slide ends.
                foreach(_Alert alert in Instance.Party.Alerts.FindAll(x => x.Routine == null))
                {
                    UIAlertsElement element = Instantiate(Element, Directory, false);
                    element.Initialize(alert);
                    Elements.Add(element);
                    // Each new icon goes to the top of Directory, so the last alert in the list
                    // ends up first.
                    element.transform.SetAsFirstSibling();
                }
            } catch(Exception ex) { Log.ERROR(10,ex); }
        }

        /// <summary>
        /// Does nothing when the alert has no icon; otherwise redraws that icon's sprite and click
        /// action.
        /// </summary>
        internal void Refresh(_Alert alert)
        {
            if(Elements.Any(delegate(UIAlertsElement x){ return x.Alert == alert;}))
            {
                Elements.Find(x => x.Alert == alert).Initialize(alert);
            }
        }

        /// <summary>
        /// The party list changes only when the alert has an icon here; an alert without one stays
        /// in Instance.Party.Alerts.
        /// </summary>
        internal void Remove(_Alert alert)
        {
            if(Elements.Any(delegate(UIAlertsElement x){ return x.Alert == alert;}))
            {
                Instance.Party.Alerts.Remove(alert);
                UIAlertsElement element = Elements.Find(x => x.Alert == alert);
                Elements.Remove(element);
                Destroy(element.gameObject);
            }
        }

        /// <summary>
        /// Walks backwards because each Remove call deletes from Elements.
        /// </summary>
        internal void RemoveAll()
        {
            for(int i = Elements.Count-1; i >= 0; i--)
            {
                Remove(Elements[i].Alert);
            }
        }

        /// <summary>
        /// Speed is 1440 units per second, twice the fixed 720, and paces both the staggered wait
        /// and the slide.
        /// </summary>
        internal IEnumerator Move(_Alert alert)
        {
            UIAlertsElement instance = Instantiate(Element, Preview, false);
            instance.Button.interactable = false;
            instance.Initialize(alert);

            RectTransform InstanceTransform = instance.GetComponent<RectTransform>();
            float width = 720;

            float speed = width * 2;

            float pos = InstanceTransform.localPosition.x;

            instance.GetComponent<LayoutElement>().minHeight = UI.sizeAlerts;
            instance.GetComponent<LayoutElement>().minWidth = UI.sizeAlerts;
            instance.GetComponent<LayoutElement>().preferredHeight = UI.sizeAlerts;
            instance.GetComponent<LayoutElement>().preferredWidth = UI.sizeAlerts;
            instance.GetComponent<RectTransform>().sizeDelta = new Vector2(UI.sizeAlerts, UI.sizeAlerts);

            // When other icons are already moving or waiting, this one stays hidden for about one
            // icon width of travel per earlier icon, so the icons arrive one after another.
            if(previewCount + previewWaiting > 0)
            {
                // The post-increment reads the count before registering this icon. With 1 moving,
                // 1 waiting and icons 80 wide, it waits for 160 units, about 0.11 s.
                int ahead = previewCount + previewWaiting++;
                instance.gameObject.SetActive(false);
                float delay = 0;
                while(delay < InstanceTransform.rect.width * ahead)
                {
                    yield return null;
                    delay += Time.smoothDeltaTime * speed;
                }
                instance.gameObject.SetActive(true);
                previewWaiting--;
            }

            previewCount++;

            // With Preview 720 wide, icons 80 wide, previewCount 1 and 3 icons in Elements, this
            // is 720 − 4×80 = 400, so the icon stops 400 units right of its start.
            float target = Preview.GetComponent<RectTransform>().rect.width - (previewCount + Elements.Count) * InstanceTransform.rect.width;
            target = pos + target;

            float alpha = 0;
            instance.Icon.color = new Color(1,1,1,alpha);
            while(InstanceTransform.localPosition.x < target)
            {
                yield return null;
                InstanceTransform.localPosition = new Vector3(InstanceTransform.localPosition.x + Time.smoothDeltaTime * speed, InstanceTransform.localPosition.y, 0);
                if(alpha < 1)
                {
                    // Alpha rises by 7.2 per second (1440 × 0.005), so the fade lasts about 0.14
                    // s; it is forced to 1 after the loop in case the slide ends first or the last
                    // step passes 1.
                    alpha += Time.smoothDeltaTime * speed * 0.005f;
                    instance.Icon.color = new Color(1,1,1,alpha);
                }
            }
            instance.Icon.color = new Color(1,1,1,1);

            // The icon leaves Preview and becomes clickable; clearing Routine lets a later
            // Initialize treat this alert like any other.
            instance.transform.SetParent(Directory, false);
            instance.Button.interactable = true;
            previewCount--;
            Elements.Add(instance);
            alert.Routine = null;
        }
    }
}
