/*
 * Builds Unity WWW requests. Get turns data into a query string and sends custom headers. Post,
 * Put and Delete each send a form post whose "_method" field names the verb. Each method returns
 * the WWW at once without waiting, so a caller must yield on it or poll it until it is done.
 */
using System.Collections.Generic;

using UnityEngine;

internal static class HTTP {
  public static WWW Get(string url, Dictionary<string, string> data = null, Dictionary<string, string> headers = null) {
    if (data != null) {
      // Pairs are joined with no encoding and a trailing '&' is kept, so data {a:1, b:2} turns "u"
      // into "u?a=1&b=2&".
      url += "?";
      foreach (string key in data.Keys) {
        url += key + "=" + data[key] + "&";
      }
    }
    // A null body is what makes WWW issue a GET that carries the given headers.
    byte[] bytes = null;
    WWW www = new WWW(url, bytes, headers);
    return www;
  }

  public static WWW Post(string url, WWWForm wwwForm = null) {
    if (wwwForm == null) {
      wwwForm = new WWWForm();
    }
    wwwForm.AddField("_method", "POST");
    WWW www = new WWW(url, wwwForm);
    return www;
  }

  public static WWW Put(string url, WWWForm wwwForm = null) {
    if (wwwForm == null) {
      wwwForm = new WWWForm();
    }
    wwwForm.AddField("_method", "PUT");
    WWW www = new WWW(url, wwwForm);
    return www;
  }

  public static WWW Delete(string url, WWWForm wwwForm = null) {
    if (wwwForm == null) {
      wwwForm = new WWWForm();
    }
    wwwForm.AddField("_method", "DELETE");
    WWW www = new WWW(url, wwwForm);
    return www;
  }
}
