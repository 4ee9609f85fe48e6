/*
 * Enumerates three failure causes: lost connection, user cancellation, or missing permission.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;

public enum FacebookError{ InternetConnection, Cancelled, NoPermission };
