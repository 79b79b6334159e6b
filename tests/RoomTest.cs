/*
 * Base for the room tests: the constructor wipes saved progress and reloads, and Reload and Play
 * each return only the console output written during their own call.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

//テストはエンジンの静的な状態を共有するので、ひとつずつ走らせる
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//セーブを消してから例の部屋を読み込み、ユーザーが打つ行で遊ぶ
public abstract class RoomTest {

    protected static readonly string[] KeyBoxCode = {"ShelfDown", "KeyBox", "KeyBoxPassBtn0", "KeyBoxPassBtn1*4", "KeyBoxPassBtn2*4", "KeyBoxPassBtn3*6"};

    protected RoomTest () {
        // Cleared before Reload, because the Start that Reload runs reads the saves.
        PlayerPrefs.DeleteAll();
        Reload();
    }

    //部屋を読み込み直し、Startが画面に出したものを返す
    protected static string Reload () {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Load();
        return output.ToString();
    }

    //"名前*回数"はその行を回数だけ打つ
    protected static string Play (params string[] lines) {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        foreach(string line in lines){
            string[] parts = line.Split('*');
            // "SafePassBtn3*3" splits into the name and 3, giving three calls; a line without '*'
            // runs once.
            for(int i=0; i<(parts.Length > 1 ? int.Parse(parts[1]) : 1); i++){
                Program.Play(parts[0]);
            }
        }
        return output.ToString();
    }
}
