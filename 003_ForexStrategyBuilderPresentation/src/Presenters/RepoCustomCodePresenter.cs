/*
 * Keeps the custom-code page passed to SetView and rejects a null page, while the page DTO is
 * ignored.
 */
using System;

using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class RepoCustomCodePresenter : IRepoCustomCodePresenter
    {
        private IRepoCustomCodePage customCodePage;

        #region IRepoCustomCodePresenter Members

        #region INeedsPageModel Members

        public void SetView(IRepoCustomCodePage customCodePage, object pageDto)
        {
            if (customCodePage == null)
                throw new ArgumentNullException("customCodePage");

            this.customCodePage = customCodePage;
        }

        /// <summary>
        /// Only the page reference is held and no handlers are attached, so closing has nothing to
        /// release.
        /// </summary>
        public void OnPageClosing()
        {
        }

        #endregion INeedsPageModel Members

        #endregion IRepoCustomCodePresenter Members
    }
}
