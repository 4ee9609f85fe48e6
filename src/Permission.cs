/*
 * Keeps the static list of permissions that me/permissions reports as granted, and lets an
 * instance ask for more through FB.Login. An ask goes from askPermission or askPermissions to
 * askPermissionCallback, then to a fresh me/permissions read in checkPermission. The waiting
 * action's Execute runs again only if every asked permission is now granted. Each instance allows
 * one ask at a time, and SendScreenShot and SubmitScore create a new instance for each ask.
 */
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;
using SimpleJSON;

public class Permission
{
    /// <summary>
    /// Replaced wholesale on each successful me/permissions read. It is shared by all instances and
    /// by containsPermission.
    /// </summary>
    public static List<enumPermission> permissions = new List<enumPermission>();

    public Permission()
    { }

    public static bool containsPermission(enumPermission p)
    {
        foreach (enumPermission ep in permissions)
        {
            if (ep == p)
                return true;
        }
        return false;
    }

    public static void getApiPermissions()
    {
        FB.API("me/permissions", Facebook.HttpMethod.GET, getPermissionsCallback, null);
    }

    static void getPermissionsCallback(FBResult result)
    {
        if(result.Error != null)
            Debug.LogError("Get permissions Error : " + result.Error);
        else
        {
            JSONNode json = JSON.Parse(result.Text);
            permissions.Clear();
            for (int i = 0; i < json["data"].Count; ++i)
            {
                // Each entry's "permission" string is parsed into enumPermission. Enum.Parse
                // throws on a name the enum lacks, which leaves the list partly filled.
                permissions.Add((enumPermission)Enum.Parse(typeof(enumPermission), (string)json["data"][i]["permission"]));
                Debug.Log("Permission : " + (enumPermission)Enum.Parse(typeof(enumPermission), (string)json["data"][i]["permission"]));
            }
        }
    }

    /// <summary>
    /// The action to run again once permissions are granted. Only the first non-null action given
    /// is kept, until it runs.
    /// </summary>
    FacebookAction action;
    bool isAskingPermission = false;
    /// <summary>
    /// Collects every permission asked through this instance, and checkPermission requires all of
    /// them, not only the latest.
    /// </summary>
    List<enumPermission> permissionAsked = new List<enumPermission>();

    public void askPermission(enumPermission p, FacebookAction a = null)
    {
        if (isAskingPermission)
            throw new Exception("Already asking permission");

        isAskingPermission = true;
        if (a != null && action == null)
            action = a;

        permissionAsked.Add(p);

        Debug.Log("Ask Permission : " + p);
        FB.Login(p.ToString(), askPermissionCallback);
    }

    public void askPermissions(enumPermission[] p, FacebookAction a = null)
    {
        if (isAskingPermission)
            throw new Exception("Already asking permission");

        isAskingPermission = true;
        if (a != null && action == null)
            action = a;

        string permission = String.Empty;

        permissionAsked.AddRange(p);
        // For publish_actions and user_photos this builds "publish_actions,user_photos", with
        // commas only between names.
        for (int i = 0; i < p.Length; ++i)
        {
            permission += p[i];
            if (i < p.Length - 1)
                permission += ",";
        }

        Debug.Log("Ask Permission : " + p);
        FB.Login(permission, askPermissionCallback);
    }

    /// <summary>
    /// On error the action is failed and this instance may ask again.
    /// </summary>
    void askPermissionCallback(FBResult result)
    {
        if(result.Error != null)
        {
            Debug.LogError("askPermissionCallback error : " + result.Error);
            isAskingPermission = false;
            if (action != null && action.fail != null)
                action.fail(result.Error);
        }
        else
        {
            FB.API("me/permissions", Facebook.HttpMethod.GET, checkPermission, null);
        }
    }

    void checkPermission(FBResult result)
    {
        if (result.Error != null)
        {
            isAskingPermission = false;
            if (action != null && action.fail != null)
                action.fail(result.Error);
        }
        else
        {
            JSONNode json = JSON.Parse(result.Text);
            permissions.Clear();
            for (int i = 0; i < json["data"].Count; ++i)
            {
                permissions.Add((enumPermission)Enum.Parse(typeof(enumPermission), (string)json["data"][i]["permission"]));
                Debug.Log("Permission : " + permissions[i]);
            }

            // Reset before the checks, so a failed check still leaves the instance free to ask
            // again.
            isAskingPermission = false;

            for (int i = 0; i < permissionAsked.Count; ++i)
            {
                // If any asked permission is still missing, the action fails with Cancelled, stays
                // stored, and does not run.
                if (!permissions.Contains(permissionAsked[i]))
                {
                    if(action != null && action.fail != null)
                        action.fail(FacebookError.Cancelled.ToString());
                    return;
                }
            }
            if (action != null)
            {
                // Runs the waiting action again, and it now passes its own permission check;
                // action is then cleared.
                action.Execute();
                action = null;
            }
        }
    }
}
