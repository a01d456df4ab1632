/*
 * Loads and holds the data behind the qualified life events screen and pushes it to an
 * IPresenterView. The constructor runs the view's layout, font and action setup and then starts
 * GetLifeEventsData, each step handed to CatchAndLog with its own label and step number. Data is
 * fetched on a thread-pool thread into the shared LifeEventsObject, so the constructor returns
 * before anything is loaded. Loaded turns true and SetupValues is called only once every lookup
 * has arrived. RefreshLifeEvents later reloads just the event list, and the file and single-event
 * lookups pass straight through to BenefitsLifeEventsTask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Resources;
using ZalroTro.Mobile.Shared.Interfaces;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Logging;
using System.Reflection;
using System.ComponentModel;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.BackgroundTasks.Benefits;

namespace ZalroTro.Mobile.Shared.Controllers.Benefits
{
    public class EmLifeEventsController
    {
        private static readonly CatchLogger _logger = new CatchLogger(nameof(EmLifeEventsController)) { LogStart = false, LogFinish = false };
        /// <summary>
        /// May be null; every call on it goes through ?. so a missing view is skipped.
        /// </summary>
        IPresenterView _interface;
        public LifeEventsModel LifeEventsObject;
        /// <summary>
        /// Stays false until GetLifeEventsData finishes without an exception.
        /// </summary>
        public bool Loaded;

        private string _logStringClass = "EmLifeEventsController";
        public EmLifeEventsController(IPresenterView iPresenterView)
        {
            this._interface = iPresenterView;
            LifeEventsObject = new LifeEventsModel();
            Loaded = false;

            string logString = _logStringClass + "IPresenterView - ";
            _logger.CatchAndLog(logString + nameof(_interface.SetupLayout), 1, () =>
            {
                _interface?.SetupLayout();
            });

            _logger.CatchAndLog(logString + nameof(_interface.SetupFonts), 2, () =>
            {
                _interface?.SetupFonts();
            });

            _logger.CatchAndLog(logString + nameof(_interface.SetupActions), 3, () =>
            {
                _interface?.SetupActions();
            });

            _logger.CatchAndLog(_logStringClass + nameof(GetLifeEventsData), 4, () =>
            {
                GetLifeEventsData();
            });
        }

        public void RefreshLifeEvents()
        {
            // Only QLEList is replaced; SetupValues gets the other lookups as they were last
            // loaded, on a thread-pool thread.
            ThreadPool.QueueUserWorkItem(async o =>
            {
                LifeEventsObject.QLEList = await BenefitsLifeEventsTask.GetQualifiedLifeEvents().ConfigureAwait(false);
                _interface?.SetupValues(LifeEventsObject);
            });
        }

        public async System.Threading.Tasks.Task<List<QualifiedLifeEventFileResponse>> GetLifeEventFiles(string lifeEventId)
        {
            return await BenefitsLifeEventsTask.FetchBenefitQualifiedLifeEventsFiles(lifeEventId).ConfigureAwait(false);
        }
        public async System.Threading.Tasks.Task<EmployeeBenefitQualifiedLifeEvent> GetQualifiedLifeEventById(string lifeEventId)
        {
            return await BenefitsLifeEventsTask.GetQualifiedLifeEventById(lifeEventId).ConfigureAwait(false);
        }

        public string DocDescription(int chosen)
        {
            // IDs above 7 are shifted down by two before lookup, e.g. 9 finds Id 7 and 8 finds Id
            // 6, while 7 and below are used as given; no match returns "None".
            if (chosen > 7)
            {
                chosen -= 2;
            }
            if (LifeEventsObject.DocumentType.Where(x => x.Id == chosen).Count() > 0)
            {
                return LifeEventsObject.DocumentType.Where(x => x.Id == chosen).First().Description;
            }
            else
            {
                return "None";
            }
            
        }

        /// <summary>
        /// Reads the first T attribute declared on the enum member named by e; if the member has
        /// none, indexing [0] throws.
        /// </summary>
        public T GetAttribute<T>(BenefitType e) where T : Attribute
        {
            MemberInfo memInfo = e.GetType().GetMember(Enum.GetName(e.GetType(), e))[0];
            return memInfo.GetCustomAttributes(typeof(T), false)[0] as T;
        }

        private void GetLifeEventsData()
        {
            // The fetches run one after another, and the view is only told about data after all
            // six calls and the short-change map are in place.
            ThreadPool.QueueUserWorkItem(async o =>
            {
                try
                {
                    LifeEventsObject.QLEList = await BenefitsLifeEventsTask.GetQualifiedLifeEvents().ConfigureAwait(false);
                    LifeEventsObject.QLETypes = await BenefitsLifeEventsTask.GetBenefitQLETypes().ConfigureAwait(false);
                    LifeEventsObject.QLERequestStatus = await BenefitsLifeEventsTask.GetBenefitQLERequestStatuses().ConfigureAwait(false);
                    LifeEventsObject.Employees = await EmployeeAvatarsTask.GetEmployeeAvatarList(new System.Collections.Generic.List<int> { GlobalContext.PresentationManager.SelectedEmployeeID }, false).ConfigureAwait(false);
                    LifeEventsObject.ChangesToMakeType = await BenefitsLifeEventsTask.GetBenefitQLEChangeTypes().ConfigureAwait(false);
                    LifeEventsObject.DocumentType = await BenefitsLifeEventsTask.GetBenefitQLEDocumentTypes().ConfigureAwait(false);
                    LifeEventsObject.ChangesToMakeTypeShort = ChangesShort();
                    _interface?.SetupValues(LifeEventsObject);
                    Loaded = true;
                }
                catch (Exception e)
                {
                    DataContext.SaveException(_logStringClass, e);
                    // Passes GetLifeEventsData itself as the retry action, so a retry repeats
                    // every fetch.
                    _interface?.DataFetchError(CommonStrings.Error, BenefitsStrings.BenefitsQLE_ErrorMessage, GetLifeEventsData);
                }
            });
        }
        /// <summary>
        /// Maps keys 0 to 6 to short change labels; keys 1 and 4 share the EnrollCoverage text.
        /// </summary>
        private Dictionary<int,string> ChangesShort()
        {
            return new Dictionary<int, string>
            {
                {0, BenefitsStrings.EnrollChangeCoverage },
                {1, BenefitsStrings.EnrollCoverage },
                {2, BenefitsStrings.DropCoverage },
                {3, BenefitsStrings.DropSpouseCoverage },
                {4, BenefitsStrings.EnrollCoverage },
                {5, BenefitsStrings.DropPartnerCoverage },
                {6, BenefitsStrings.Other }
            };

        }

    }
}
