/*
 * Window that reports its context type and shows or hides a WindowContext.
 */
using System;

namespace PWD.UserInterface {
    public interface IWindowWithContext {
        Type ContextType { get; }
        void ShowWithContext( WindowContext context );
        void HideContext( bool overlap );
    }
}
