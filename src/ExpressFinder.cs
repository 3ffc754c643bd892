/*
 * Empty abstract base types for the info objects passed when a view is initialised and loaded.
 */
using UnityEngine;

public abstract class ExpressViewInitInfo { }

public abstract class ExpressViewLoadInfo { }
