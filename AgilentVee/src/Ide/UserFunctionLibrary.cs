/*
 * Turns each report of a local user function being added or deleted, given as a native pointer,
 * into the matching event, with the pointer wrapped in UserFunctionEventArgs and this library as
 * sender.
 */
using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide {
/// <summary>A project's library of user functions, which the engine adds to and deletes from.</summary>
internal class UserFunctionLibrary : IUserFunctionLibrary, IUserFunctionLibraryInternal {

    public event EventHandler<UserFunctionEventArgs> LocalUserFunctionAdded;
    public event EventHandler<UserFunctionEventArgs> LocalUserFunctionDeleted;

    public void RaiseLocalUserFunctionAddedEvent(IntPtr userFunction) {
        Events.Raise(LocalUserFunctionAdded, this, new UserFunctionEventArgs(userFunction));
    }

    public void RaiseLocalUserFunctionDeletedEvent(IntPtr userFunction) {
        Events.Raise(LocalUserFunctionDeleted, this, new UserFunctionEventArgs(userFunction));
    }
}
}
