// Stands in for the remote material server: tokens, categories with nested-set ranges and labels, pages of goods and each good's zip, on the loopback address the settings file names (url_ip).
using System;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Answers the requests DataBase, EnvironmentObjUI and DownLoadMaterial send, from catalogue.json and
/// the folders under goods/ beside the exe. Every request but the token one must carry a token it issued.
/// Usage: MaterialServer.exe [Config.xml] (default: ARVR/Assets/StreamingAssets/Config.xml of this tree).
/// </summary>
class Program
{
    /// <summary>Goods on one page of url_goods_category.</summary>
    const int PageSize = 2;
    static readonly HashSet<string> tokens = new HashSet<string>();
    static string dir = AppDomain.CurrentDomain.BaseDirectory;
    static JsonData categories, goods;

    static void Main(string[] args)
    {
        string config = args.Length > 0 ? args[0] : Path.Combine(dir, "../../../../../ARVR/Assets/StreamingAssets/Config.xml");
        string root = XDocument.Load(config).Descendants("url_ip").First().Value;
        JsonData catalogue = JsonMapper.ToObject(File.ReadAllText(Path.Combine(dir, "catalogue.json")));
        categories = catalogue["categories"];
        goods = catalogue["goods"];
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(root);
        listener.Start();
        Console.WriteLine("material server on " + root);
        while (true)
        {
            HttpListenerContext c = listener.GetContext();
            try
            {
                Answer(c);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                c.Response.StatusCode = 500;
            }
            c.Response.Close();
        }
    }

    static void Answer(HttpListenerContext c)
    {
        string path = c.Request.Url.AbsolutePath.Trim('/');
        Console.WriteLine(c.Request.HttpMethod + " " + c.Request.Url.PathAndQuery);
        if (path == "token")
        {
            string t = Guid.NewGuid().ToString("N");
            tokens.Add(t);
            JsonData content = new JsonData();
            content["token"] = t;
            JsonData response = new JsonData();
            response["content"] = content;
            JsonData answer = new JsonData();
            answer["response"] = response;
            Send(c, answer);
            return;
        }
        string token = c.Request.QueryString["token"];
        if (token == null || !tokens.Contains(token))
        {
            c.Response.StatusCode = 401;
            return;
        }
        NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd());
        JsonData data;
        if (path == "goods/types")
        {
            // The category of that code: its range and id.
            JsonData cat = Find(categories, "categoryCode", form["code"]);
            if (cat == null)
            {
                c.Response.StatusCode = 404;
                return;
            }
            data = new JsonData();
            data["start"] = cat["start"];
            data["end"] = cat["end"];
            data["categoryId"] = cat["categoryId"];
        }
        else if (path == "goods/lables")
        {
            // Every category whose range lies inside start..end, with its labels.
            int start = int.Parse(form["start"]), end = int.Parse(form["end"]);
            data = Array();
            foreach (JsonData cat in categories)
            {
                if ((int)cat["start"] >= start && (int)cat["end"] <= end)
                {
                    JsonData item = new JsonData();
                    foreach (string key in new[] { "parentId", "categoryCode", "categoryId", "categoryName" })
                    {
                        item[key] = cat[key];
                    }
                    item["lables"] = Array();
                    foreach (JsonData name in cat["lables"])
                    {
                        JsonData lable = new JsonData();
                        lable["labelName"] = name;
                        item["lables"].Add(lable);
                    }
                    data.Add(item);
                }
            }
        }
        else if (path == "goods/category")
        {
            // Page `page` (from 1) of the goods of categoryId, each with the address of its zip.
            List<JsonData> list = goods.Cast<JsonData>().Where(g => g["categoryId"].ToString() == form["categoryId"]).ToList();
            int page = int.Parse(form["page"]);
            data = new JsonData();
            data["totalPage"] = (list.Count + PageSize - 1) / PageSize;
            data["goods"] = Array();
            foreach (JsonData g in list.Skip((page - 1) * PageSize).Take(PageSize))
            {
                JsonData item = new JsonData();
                foreach (string key in new[] { "productId", "productName", "zipName", "animation" })
                {
                    item[key] = g[key];
                }
                item["zipUrl"] = c.Request.Url.GetLeftPart(UriPartial.Authority) + "/goods/zip?name=" + g["zipName"] + "&token=" + token;
                data["goods"].Add(item);
            }
        }
        else if (path == "goods/zip" && Find(goods, "zipName", c.Request.QueryString["name"]) != null)
        {
            // The good's folder goods/<name without .zip>, zipped with that folder at the top.
            string name = Path.GetFileNameWithoutExtension(c.Request.QueryString["name"]);
            string folder = Path.Combine(dir, "goods", name);
            MemoryStream ms = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    zip.CreateEntryFromFile(file, name + "/" + file.Substring(folder.Length + 1).Replace('\\', '/'));
                }
            }
            c.Response.ContentType = "application/zip";
            c.Response.ContentLength64 = ms.Length;
            c.Response.OutputStream.Write(ms.ToArray(), 0, (int)ms.Length);
            return;
        }
        else
        {
            c.Response.StatusCode = 404;
            return;
        }
        JsonData body = new JsonData();
        body["data"] = data;
        Send(c, body);
    }

    static JsonData Find(JsonData list, string key, string value)
    {
        return list.Cast<JsonData>().FirstOrDefault(x => x[key].ToString() == value);
    }

    static JsonData Array()
    {
        JsonData a = new JsonData();
        a.SetJsonType(JsonType.Array);
        return a;
    }

    static void Send(HttpListenerContext c, JsonData json)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(json.ToJson());
        c.Response.ContentType = "application/json; charset=utf-8";
        c.Response.ContentLength64 = bytes.Length;
        c.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }
}
