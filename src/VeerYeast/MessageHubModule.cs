using System;
using System.Collections.Generic;
using VeerYeast;

/// <summary>
/// 消息广播模块: a string-keyed publish/subscribe hub. Post calls every handler registered under
/// the message id, in registration order. Nothing unregisters: a handler whose owner is a
/// destroyed UnityEngine.Object is dropped at the next Post instead of being called.
/// </summary>
public class MessageHubModule : Singleton<MessageHubModule>, IModule
{
    private class MessageHandler
    {
        public object Owner;
        public Action Handler;
        public Action<object> HandlerWithParam;
    }

    /// <summary>
    /// Static, so handlers can register before the module is loaded. Registering the same
    /// handler twice adds it twice.
    /// </summary>
    private static Dictionary<string, List<MessageHandler>> _HandlerDic = new Dictionary<string, List<MessageHandler>>();

    public void LoadModule()
    {
    }

    public void UnloadModule()
    {
    }

    public static void Register(object owner, string msgId, Action handler)
    {
        AddHandler(msgId, new MessageHandler { Owner = owner, Handler = handler });
    }

    /// <summary>
    /// The handler receives the param given to Post (null when Post has none).
    /// </summary>
    public static void Register(object owner, string msgId, Action<object> handler)
    {
        AddHandler(msgId, new MessageHandler { Owner = owner, HandlerWithParam = handler });
    }

    public static void Post(object sender, string msgId, object param = null)
    {
        List<MessageHandler> handlerList;
        if (!_HandlerDic.TryGetValue(msgId, out handlerList))
        {
            return;
        }

        // A copy is walked, so a handler may register more handlers while the message is sent;
        // those are called from the next Post on.
        MessageHandler[] handlers = handlerList.ToArray();
        for (int i = 0; i < handlers.Length; ++i)
        {
            UnityEngine.Object ownerObject = handlers[i].Owner as UnityEngine.Object;
            if (!ReferenceEquals(ownerObject, null) && ownerObject == null)
            {
                handlerList.Remove(handlers[i]);
            }
            else if (handlers[i].Handler != null)
            {
                handlers[i].Handler();
            }
            else if (handlers[i].HandlerWithParam != null)
            {
                handlers[i].HandlerWithParam(param);
            }
        }
    }

    private static void AddHandler(string msgId, MessageHandler handler)
    {
        List<MessageHandler> handlerList;
        if (!_HandlerDic.TryGetValue(msgId, out handlerList))
        {
            handlerList = new List<MessageHandler>();
            _HandlerDic.Add(msgId, handlerList);
        }
        handlerList.Add(handler);
    }
}

public static class MessageHubModuleExtension
{
    /// <summary>
    /// A module posts its own messages, e.g. Singleton&lt;ContentPlayerModule&gt;.Instance.Post(id).
    /// </summary>
    public static void Post(this IModule module, string msgId, object param = null)
    {
        MessageHubModule.Post(module, msgId, param);
    }
}
