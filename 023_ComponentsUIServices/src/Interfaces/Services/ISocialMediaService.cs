/*
 * Accepts media file paths for social media plugins chosen by Guid, with overloads adding a title,
 * comment and in/out points, and lists the plugins generic over the image type.
 */
using System;
using System.Collections.Generic;
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Interfaces.Services
{
    public interface ISocialMediaService<TImage>
    {
        #region Methods
        void AddMedia(string filePath, params Guid[] pluginIds);
        /// <summary>
        /// inPoint and outPoint are nullable, and pluginIds is params, so it may be omitted.
        /// </summary>
        void AddMedia(string filePath, double? inPoint, double? outPoint, params Guid[] pluginIds);
        void AddMedia(string filePath, string title, params Guid[] pluginIds);
        void AddMedia(string filePath, string title, double? inPoint, double? outPoint, params Guid[] pluginIds);
        void AddMedia(string filePath, string title, string comment, params Guid[] pluginIds);
        void AddMedia(string filePath, string title, string comment, double? inPoint, double? outPoint, params Guid[] pluginIds);
        #endregion
        #region Properties
        IEnumerable<ISocialMediaPlugin<TImage>> Plugins { get; }
        #endregion
    }
}
