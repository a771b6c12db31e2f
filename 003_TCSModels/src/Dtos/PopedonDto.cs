/*
 * Serializable DTO that adds nothing to PopedonModel and inherits all its properties.
 */
using System;
using TCS.Models;

namespace TCS.Models.Dtos
{
    [Serializable]
    public class PopedonDto : PopedonModel
    {

    }
}
