/*
 * Makes the GameObject behind an ExperienceComponent context clickable by adding a raycaster and
 * an ExpressButton, then wires the button's click to Execute. It returns without wiring anything
 * when the context is not an ExperienceComponent or has no expressed GameObject.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZendeBex
{
    [JsonTarget("onClick")]
    public class ExperienceEventOnClick : ExperienceEvent
    {
        public ExpressButton Btn;

        protected override void ExpressEventInternal()
        {
            ExperienceComponent _ExpComponent = Context as ExperienceComponent;
            if (_ExpComponent == null)
            {
                return;
            }

            GameObject gameObject = _ExpComponent.GetComponentExpressGo();
            if (gameObject == null)
            {
                return;
            }
            ExperienceUtils.AddGraphicRaycaster(gameObject);

            Btn = ExperienceUtils.AddExpressButton(gameObject, true);

            Btn.onClick.AddListener(
                () =>
                {
                    Execute();
                    return;
                });

        }
    }
}
