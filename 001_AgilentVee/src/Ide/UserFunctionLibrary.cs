using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide {
/// <summary>A project's library of user functions, which the engine adds to and deletes from.</summary>
internal class UserFunctionLibrary : IUserFunctionLibrary, IUserFunctionLibraryInternal {

    public event EventHandler<UserFunctionEventArgs> LocalUserFunctionAdded;
    public event EventHandler<UserFunctionEventArgs> LocalUserFunctionDeleted;

    public void RaiseLocalUserFunctionAddedEvent(IntPtr userFunction) {
        Raise(LocalUserFunctionAdded, userFunction);
    }

    public void RaiseLocalUserFunctionDeletedEvent(IntPtr userFunction) {
        Raise(LocalUserFunctionDeleted, userFunction);
    }

    private void Raise(EventHandler<UserFunctionEventArgs> handler, IntPtr userFunction) {
        if (handler != null) {
            handler(this, new UserFunctionEventArgs(userFunction));
        }
    }
}
}
