/*
 * Tries out Unity's JsonUtility and LitJson on sample data. Start runs only ResolveJson. The other
 * methods write JSON with JsonWriter, build and read JsonData trees, and map property-based
 * classes, single or in lists, to JSON and back.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

public class TestJson : MonoBehaviour {
    private void Awake() {
        Settings();
    }
    private void Settings() {

    }
    private void Start() {
        Init();
    }
    private void Init() {
        ResolveJson();
    }
    private void Update() {

    }

    /// <summary>
    /// Builds two Person2 entries and passes the list through JsonUtility in both directions,
    /// logging each result.
    /// </summary>
    void JsonUtilityTest() {

        List<Person2> Persons = new List<Person2>();
        Person2 person = new Person2();
        person.name = "111";
        person.age = 15;
        Persons.Add(person);
        person = new Person2();
        person.name = "222";
        person.age = 22;
        Persons.Add(person);
        string str = JsonUtility.ToJson(Persons);
        Debug.Log(str);
        Debug.Log(JsonUtility.FromJson<List<Person2>>(str));
    }

    public void ResolveJson() {
        string jsonString =
            @"
            {
                ""Name""     : ""xiaoming"",
                ""Age""      : 26,
                ""Birthday"" : ""1986-11-21"",
                ""Thumbnail"":[
                {
                           ""Url"":    ""http://blog.example"",
                           ""Height"": 256,
                           ""Width"":  ""200""
                },
                {
                           ""Url"":    ""http://baidu.com"",
                           ""Height"": 1024,
                           ""Width"":  ""500""
                }
                

                ]
            }";
        jsonString = @"
                [
                {
                           ""Url"":    ""http://blog.example"",
                           ""Height"": 256,
                           ""Width"":  ""200""
                },
                {
                           ""Url"":    ""http://baidu.com"",
                           ""Height"": 1024,
                           ""Width"":  ""500""
                }
                

                ]";
        // TestINfo's field names match the JSON keys, and Width is a string because the sample
        // quotes it.
        Debug.Log(JsonUtility.FromJson<List<TestINfo>>(jsonString));
    }
    /// <summary>
    /// 合并json
    /// </summary>
    void MergerJson() {
        // Each WriteObjectStart or WriteArrayStart needs its matching End, and each value needs a
        // property name inside an object. The result is an object with two scalars and an array of
        // two small objects.
        StringBuilder sb = new StringBuilder();
        JsonWriter writer = new JsonWriter(sb);
        writer.WriteObjectStart();
        writer.WritePropertyName("Name");
        writer.Write("xiaoming");
        writer.WritePropertyName("Age");
        writer.Write(26);
        writer.WritePropertyName("Girl");
        writer.WriteArrayStart();
        writer.WriteObjectStart();
        writer.WritePropertyName("name");
        writer.Write("ruoruo");
        writer.WritePropertyName("age");
        writer.Write(24);
        writer.WriteObjectEnd();
        writer.WriteObjectStart();
        writer.WritePropertyName("name");
        writer.Write("momo");
        writer.WritePropertyName("age");
        writer.Write(26);
        writer.WriteObjectEnd();
        writer.WriteArrayEnd();
        writer.WriteObjectEnd();
        Debug.Log(sb.ToString());
        // Reading back uses explicit casts from JsonData to string and int, and Count on the array
        // node gives its length, 2.
        JsonData jsonData = JsonMapper.ToObject(sb.ToString());
        Debug.Log("name = " + (string)jsonData["Name"]);
        Debug.Log("Age = " + (int)jsonData["Age"]);
        JsonData jsonGirl = jsonData["Girl"];
        for (int i = 0; i < jsonGirl.Count; i++) {
            Debug.Log("Girl name = " + jsonGirl[i]["name"]);
            Debug.Log("Girl age = " + (int)jsonGirl[i]["age"]);
        }
    }
    void jsonTest() {
        // Indexing a new JsonData by a string turns it into an object node; the values go in
        // through implicit conversions.
        JsonData jd = new JsonData();
        jd["result"] = 1;
        jd["user"] = new JsonData();
        jd["user"]["name"] = "zhang";
        jd["user"]["password"] = 123456;
        //转换成json数据
        string json = JsonMapper.ToJson(jd);
        Debug.Log(json);
        //解析json数据
        JsonData data = JsonMapper.ToObject(json);
        // ToJson on an int node yields its digits, so int.Parse reads the result back.
        int result = int.Parse(data["result"].ToJson());     //result字段
        // ToString on a string node returns the raw text without quotes, and on the int node below
        // it returns the number.
        string name = data["user"]["name"].ToString();      //字符串name字段
        int password = int.Parse(data["user"]["password"].ToString());//password字段
        Debug.Log("result=" + result);
        Debug.Log("name=" + name);
        Debug.Log("psw=" + password);
    }
    void jsonTest2() {
        Person p = new Person();
        p.name = "zhangsan";
        p.age = 23;
        //转换成json数据
        string json = JsonMapper.ToJson(p);
        Debug.Log("json=" + json);
        // JsonMapper maps the public auto-properties; adress is left unset and round-trips as
        // null.
        Person p2 = JsonMapper.ToObject<Person>(json);
        Debug.Log("name=" + p2.name + "  age=" + p2.age);
    }
    void jsonTest3() {
        Person p = new Person();
        p.name = "zhangsan";
        p.age = 23;
        JsonData data = JsonMapper.ToObject(JsonMapper.ToJson(p));
        JsonData jd = new JsonData();
        jd["user1"] = new JsonData();
        // Add turns user1 into an array holding the mapped person, read back below as user1[0].
        jd["user1"].Add(data);
        jd["user2"] = new JsonData();
        // Replaces the empty node from the line above, so user2 is the person object itself.
        jd["user2"] = data;
        string json = JsonMapper.ToJson(jd);
        Debug.Log("json=" + json);
        JsonData jd2 = JsonMapper.ToObject(json);
        Person p2 = JsonMapper.ToObject<Person>(jd2["user2"].ToJson());
        Debug.Log("name=" + p2.name + "  age=" + p2.age);
        Person p3 = JsonMapper.ToObject<Person>(jd2["user1"][0].ToJson());
        Debug.Log("name=" + p3.name + "  age=" + p3.age);
    }
    void jsonTest4() {
        //给person1对象赋值，存储数据结构
        Person p = new Person();
        p.name = "zhangsan";
        p.age = 23;
        Adress a1 = new Adress();
        a1.province = "HeNan";
        a1.city = "LuoYang";
        p.adress = a1;

        //给person2对象赋值，存储数据结构
        Person p2 = new Person();
        p2.name = "lisi";
        p2.age = 20;
        Adress a2 = new Adress();
        a2.province = "HeBei";
        a2.city = "HanDan";
        p2.adress = a2;

        //将person加入一个list中，
        List<Person> list = new List<Person>();
        list.Add(p);
        list.Add(p2);

        //将list序列化
        string json = JsonMapper.ToJson(list);
        Debug.Log(json);
        Debug.Log("------------------------");
        //将json的list反序列化
        List<Person> list2 = JsonMapper.ToObject<List<Person>>(json);
        for (int i = 0; i < list2.Count; i++) {
            Debug.Log("name" + list2[i].name);
        }
    }
}
/// <summary>
/// Auto-properties and the implicit parameterless constructor are what LitJson uses to map this
/// type.
/// </summary>
class Adress {
    public string province {
        set;
        get;
    }
    public string city {
        set;
        get;
    }
}
class Person {
    public string name {
        set;
        get;
    }
    public int age {
        set;
        get;
    }
    public Adress adress {
        set;
        get;
    }
}
/// <summary>
/// JsonUtility writes and reads public fields of types marked Serializable.
/// </summary>
[System.Serializable]
class TestINfo {
    public string Url;
    public int Height;
    public string Width;
}
/// <summary>
/// Serializable holder of a Person2 array in one field.
/// </summary>
[System.Serializable]
public class Person2s {
    public Person2[] person2s;
}
/// <summary>
/// Public fields only, so JsonUtility can map name and age.
/// </summary>
[System.Serializable]
public class Person2 {
    public string name;
    public int age;
}
