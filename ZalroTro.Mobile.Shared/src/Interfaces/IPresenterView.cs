/*
 * Contract for a screen: set up layout, values, actions and fonts, and report fetch errors with a
 * retry callback.
 */
using System;

namespace ZalroTro.Mobile.Shared.Interfaces
{
    public interface IPresenterView
    {
        void SetupLayout();
        void SetupValues<T>(T model) where T: class;
        void SetupActions();
        void SetupFonts();
        void DataFetchError(string errorTitle, string errorMessage, Action tryAgainAction);
    }
}
