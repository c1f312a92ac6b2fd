/*
 * Defines a three-state download status enum and an empty internal class.
 */
using UnityEngine;
using System.Xml.XPath;

public enum BundleDownloadState
{
    InProgress,
    Failure,
    Success
};

internal class ViewControllerPlaceholder
{
}
