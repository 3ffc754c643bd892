/*
 * Base for a single action that an event runs. Execute, ExecuteDirectly and Unexecute call their
 * virtual hooks only while the scene admin is in the Running state, whereas ExpressEventAction
 * always runs its hook. The hooks default to doing nothing.
 */
using UnityEngine;
using BelnoRexNameSpace;
using VeerYeast;

namespace ZendeBex
{
    public abstract class ExperienceEventAction
    {
        public object Context;

        public void ExpressEventAction()
        {
            ExpressEventActionInternal();
        }

        public void Execute()
        {
            if (IsEventEffective())
            {
                ExecuteInternal();
            }
        }

        public void ExecuteDirectly()
        {
            if (IsEventEffective())
            {
                ExecuteDirectlyInternal();
            }
        }

        public void Unexecute()
        {
            if (IsEventEffective())
            {
                UnexecuteInternal();
            }
        }

        /// <summary>
        /// Subclasses may override this to act outside the Running state.
        /// </summary>
        protected virtual bool IsEventEffective()
        {
            return Singleton<ExperienceSceneAdmin>.Instance.CurrentState == ExperienceSceneManagerState.Running;
        }

        protected abstract void ExpressEventActionInternal();
        // 事件执行，当场景处于Running状态时执行
        protected virtual void ExecuteInternal()
        {
        }
        protected virtual void ExecuteDirectlyInternal()
        {
        }
        protected virtual void UnexecuteInternal()
        {
        }
    }
}
