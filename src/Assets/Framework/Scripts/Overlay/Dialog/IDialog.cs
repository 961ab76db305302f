/*
 * Declares an empty class named IDialog with no members.
 */
using UnityEngine;

namespace Assets.Framework.Scripts.Overlay.Dialog
{
    class IDialog
    {
    }
}
