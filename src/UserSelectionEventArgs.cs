/*
 * Empty event argument type with no members, derived from EventArgs.
 */
using System;

namespace ObteDex
{
    public class UserSelectionEventArgs : EventArgs
    {
    }
}
