/*
 * Declares panel contracts. IPanel shows itself from SessionData, validates input and writes back
 * to the session, returning an ErrorState each time, and raises button events. IPanelProcess adds
 * a start and stop of a process that ends in ProcessFinished, and IPrintPanel adds printing.
 */
using System;

namespace JaldeMex.LicenseManager.Utility
{
    internal interface IPanel
    {
        event EventHandler<PanelEventArgs> EnableButton;
        event EventHandler<PanelEventArgs> ShowButton;
        event EventHandler<PanelEventArgs> ClickButton;

        String DialogHeader { get; }
        String DialogSubCaption { get; }

        Boolean HasInterface(Type type);

        ErrorState Show(SessionData data);
        ErrorState ValidateInput();
        ErrorState UpdateSession(SessionData data);
    }

    internal interface IPanelProcess
    {
        event EventHandler<PanelEventArgs> ProcessFinished;

        Boolean PanelCreated { get; }

        void StartProcess();
        void StopProcess();
    }

    internal interface IPrintPanel
    {
        void DoPrint();
    }
}
