/*
 * Base for an event that groups event actions. ExpressEvent prepares each action and then runs the
 * event's own setup; Execute, ExecuteDirectly and Unexecute forward to every action in list order.
 * EventActionList is filled by ExperienceEventHelper, which always creates it, so these loops rely
 * on it being non-null.
 */
using System.Collections.Generic;
using UnityEngine;
using BelnoRexNameSpace;
using VeerYeast;

namespace ZendeBex
{
    public abstract class ExperienceEvent
    {
        public object Context;
        public JSONObject EventJson;
        public List<ExperienceEventAction> EventActionList;
        public bool bExecutedByTimeLine; // 此事件是否被时间轴执行了

        // 表达事件
        public void ExpressEvent()
        {
            foreach (var eventAction in EventActionList)
            {
                eventAction.ExpressEventAction();
            }
            ExpressEventInternal();
        }

        // 执行事件
        public void Execute()
        {
            // Click events do nothing while ExpressButton bans clicks; other event types, and
            // ExecuteDirectly, ignore the ban.
            if (this is ExperienceEventOnClick && ExpressButton.IsBanningClick)
            {
                return;
            }

            foreach (var eventAction in EventActionList)
            {
                eventAction.Execute();
            }
        }

        public void ExecuteDirectly()
        {
            foreach (var eventAction in EventActionList)
            {
                eventAction.ExecuteDirectly();
            }
        }

        // 撤销事件
        public void Unexecute()
        {
            // The timeline flag is cleared before undoing actions, even when the actions skip
            // because the scene is not running.
            bExecutedByTimeLine = false;
            foreach (var eventAction in EventActionList)
            {
                eventAction.Unexecute();
            }
        }
        
        // 事件相关操作
        protected abstract void ExpressEventInternal();
    }
}
