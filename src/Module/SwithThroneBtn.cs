/*
 * Awake caches the object's own GameObject and three child labels in public fields; the other
 * lifecycle overrides are empty.
 */
namespace Dalnoro.Module
{
    using UnityEngine;

    public class SwithThroneBtn : Dalnoro.Hotfix.IGameHotFixItemInterface
    {
        public UILabel btnName;

        public UILabel timeLabel1;

        public UILabel timeLabel2;

        public GameObject btnGameObject;
        /// <summary>
        /// Each Find needs a child named exactly Label, timeLabel1 or timeLabel2. A missing child
        /// yields null, and the chained GetComponent call then throws.
        /// </summary>
        public override void Awake()
        {
            btnGameObject = this.gameObject;
            btnName = transform.Find("Label").GetComponent<UILabel>();
            timeLabel1 = transform.Find("timeLabel1").GetComponent<UILabel>();
            timeLabel2 = transform.Find("timeLabel2").GetComponent<UILabel>();
        }

        public override void OnDestory()
        {
            
        }

        public override void OnDisable()
        {
            
        }

        public override void OnEnable()
        {
            
        }

        public override void Start()
        {
            
        }
    }
}
