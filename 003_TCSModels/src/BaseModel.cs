/*
 * Empty serializable base class that ComServerModel and PopedonModel derive from.
 */
using System;

namespace TCS.Models
{
    [Serializable]
    public class BaseModel
    {
    }
}
