/*
 * Keeps a five-entry high-score table in ./scores/scores.txt, shows it, and lets the player type a
 * name for a new score. Start writes a default table when the file is missing, then loads it.
 * CheckNewScore switches to name entry, where Update edits currentName until Return or Start
 * confirms. InsertNewScore then updates the list and rewrites the file as ten lines, a name line
 * and then a score line for each entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class ScoreController : MonoBehaviour {
    public int currentScore;
    public bool gameEnd = false;

    public HighScores highScoreButton;
    public List<TextMesh> names;
    public List<TextMesh> scores;

    /// <summary>
    /// Ordered highest score first; every reader and writer here assumes exactly five entries.
    /// </summary>
    List<ScoreStruct> scoreStructures;
    
    public List<TextMesh> newHighScoreTextMeshes;
    public State currentState;

    string fileName = "scores.txt";

    string path = "./scores/";

    string fileAndPath;

    string currentName = string.Empty;
    FileStream fileStream;

    float changeLetterTimer = 0f;

    string underscore = "_";

    void Start()
    {
        scoreStructures = new List<ScoreStruct>();

        fileAndPath = path + fileName;
        if (!File.Exists(fileAndPath))
        {
            BuildEmptyScoreStructures();
            WriteToNewScoreFile();
        }
        BuildNewScoreListFromFile();
    }

    void Update()
    {
        // View mode copies the table into the text meshes; names and scores must hold no more than
        // five meshes each, or the index runs past the list.
        if (currentState == State.View)
        {
            int i = 0;
            foreach (TextMesh textMesh in names)
            {
                
                textMesh.text = scoreStructures[i].name;
                i++;
            }

            i = 0;
            foreach (TextMesh textMesh in scores)
            {
                textMesh.text = scoreStructures[i].score.ToString() + " VOLTS";
                i++;
            }
            ShowScoreList();
        }
        else if (currentState == State.Enter)
        {
            changeLetterTimer -= Time.deltaTime;
            HideScoreList();
            // An empty name cannot be confirmed; Start is read through GetAxis, so holding it also
            // confirms.
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetAxis("Start") > 0f)
            {
                if (currentName.Length > 0)
                {
                    InsertNewScore(currentName, currentScore);
                    currentState = State.View;
                }
            }

            // Only the first typed character each frame is used. Letters and spaces are kept,
            // lowercase is shifted to uppercase by subtracting 32 ('a', 97, becomes 'A', 65), and
            // input stops at ten characters.
            if (Input.inputString.Length > 0)
            {
                if ( currentName.Length < 10)
                {
                    if (Input.inputString[0] >= 'A' && Input.inputString[0] <= 'Z' || Input.inputString[0] == ' ')
                    {
                        currentName += Input.inputString[0];
                    }
                    if (Input.inputString[0] >= 'a' && Input.inputString[0] <= 'z')
                    {
                        currentName += (char)(Input.inputString[0] - 32);
                    }
                }
            }

            // Stepping right cycles the last character from A through Z, then '_', then back to A:
            // 'Z'+1 is '[', which becomes '_', and '_'+1 is '`', which becomes 'A'. An empty name
            // first becomes "A", and the 0.25 second timer spaces out steps while the stick is
            // held.
            if (Input.GetAxis("Horizontal") > 0f && changeLetterTimer < 0f)
            {
                if (currentName.Length < 1)
                {
                    currentName = "A";
                }
                changeLetterTimer = 0.25f;
                char changeChar = (char)(currentName.Substring(currentName.Length - 1, 1)[0] + 1);

                if (changeChar == '`')
                {
                    changeChar = 'A';
                }

                if (changeChar > 'Z' && changeChar != '_')
                {
                    changeChar = '_';
                }

                currentName = currentName.Substring(0, currentName.Length - 1) + changeChar;
            }

            // Stepping left runs the same cycle backwards: 'A'-1 is '@', below 'A', so it becomes
            // '_', and '_'-1 is '^', which becomes 'Z'.
            if (Input.GetAxis("Horizontal") < 0f && changeLetterTimer < 0f)
            {
                if ( currentName.Length < 1 )
                {
                    currentName = "A";
                }
                changeLetterTimer = 0.25f;
                char changeChar = (char)(currentName.Substring(currentName.Length - 1, 1)[0] - 1);

                if (changeChar == '^')
                {
                    changeChar = 'Z';
                }

                if (changeChar < 'A')
                {
                    changeChar = '_';
                }

                currentName = currentName.Substring(0, currentName.Length - 1) + changeChar;
            }

            // Fire1 commits the current character and starts a new one at 'A'; a trailing '_'
            // placeholder is turned into a space first.
            if (Input.GetAxis("Fire1") > 0f && changeLetterTimer < 0f)
            {
                changeLetterTimer = 0.25f;
                if (currentName.Length > 0 && currentName.Substring(currentName.Length-1, 1)[0] == '_' )
                {
                    currentName = currentName.Substring(0, currentName.Length - 1) + ' ';
                }
                currentName = currentName + 'A';
            }

            // The && binds first, so the Backspace key works on every press while Fire2 alone
            // waits for the timer.
            if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetAxis("Fire2") > 0f && changeLetterTimer < 0f)
            {
                changeLetterTimer = 0.25f;
                if (currentName.Length > 0)
                {
                    currentName = currentName.Substring(0, currentName.Length - 1);
                }
            }

            
            // newHighScoreTextMeshes needs at least three entries; index 1 shows the name and
            // index 2 the score.
            newHighScoreTextMeshes[1].text = currentName;
            newHighScoreTextMeshes[2].text = currentScore.ToString() + " VOLTS";
        }
    }

    public void CheckNewScore(int newScore)
    {
        // Enter state is chosen when any stored score is lower; a tie with the lowest entry does
        // not qualify.
        currentScore = newScore;
        foreach (ScoreStruct scoreStruct in scoreStructures)
        {
            if (scoreStruct.score < newScore)
            {
                currentState = State.Enter;
            }
        }
    }

    void HideScoreList()
    {
        foreach (TextMesh textMesh in names)
        {
            textMesh.gameObject.SetActive(false);
        }
        foreach (TextMesh textMesh in scores)
        {
            textMesh.gameObject.SetActive(false);
        }
        foreach (TextMesh textMesh in newHighScoreTextMeshes)
        {
            textMesh.gameObject.SetActive(true);
        }
    }
    void ShowScoreList()
    {
        foreach (TextMesh textMesh in names)
        {
            textMesh.gameObject.SetActive(true);
        }
        foreach (TextMesh textMesh in scores)
        {
            textMesh.gameObject.SetActive(true);
        }
        foreach (TextMesh textMesh in newHighScoreTextMeshes)
        {
            textMesh.gameObject.SetActive(false);
        }
    }

    void BuildEmptyScoreStructures()
    {
        int i = 0;
        // The loop runs for i 0, 2, 4, 6 and 8, giving five entries scored 1250, 1000, 750, 500
        // and 250.
        int lowScore = 1250;
        while (i < 10)
        {
            ScoreStruct scoreStruct = new ScoreStruct();
            scoreStruct.name = "JOHN DOE";
            scoreStruct.score = lowScore;
            scoreStructures.Add(scoreStruct);
            i += 2;
            lowScore -= 250;
        }
    }

    void InsertNewScore(string name, int score)
    {
        int i = 0;
        foreach (ScoreStruct scoreStruct in scoreStructures)
        {
            // The first lower entry marks where the new score goes. Index 4, the last entry, is
            // dropped before inserting so the table stays at five, and the break stops the foreach
            // from going on over the changed list.
            if (scoreStruct.score < score)
            {
                ScoreStruct newScore = new ScoreStruct();
                newScore.score = score;
                newScore.name = name;
                scoreStructures.RemoveAt(4);
                scoreStructures.Insert(i, newScore);
                break;
            }
            i++;
        }   
        WriteToNewScoreFile();
    }

    void CreateNewFile()
    {
        // Any old file is deleted and an empty one created; the stream is closed at once so
        // File.WriteAllLines can open the path.
        if (File.Exists(fileAndPath))
        {
            File.Delete(fileAndPath);
        }
        Directory.CreateDirectory(path);
        fileStream = File.Create(fileAndPath, 256);
        fileStream.Close();
    }

    void WriteToNewScoreFile()
    {
        CreateNewFile();
        string[] text = new string[10];

        int k = 0;

        int i = 0;
        while( i < 10 )
        {
            text[i++] = scoreStructures[k].name;
            text[i++] = scoreStructures[k++].score.ToString();
        }
        File.WriteAllLines(fileAndPath, text, Encoding.ASCII);
    }

    void BuildNewScoreListFromFile()
    {
        scoreStructures.Clear();
        string[] readText = File.ReadAllLines(fileAndPath);

        int i = 0;
        
        while( i < 10)
        {
            ScoreStruct scoreStruct = new ScoreStruct();
            scoreStruct.name = readText[i++];
            // int.Parse throws if a score line is not a whole number, and a file with fewer than
            // ten lines throws on the index.
            scoreStruct.score = int.Parse(readText[i++]);
            scoreStructures.Add(scoreStruct);
        }
    }
    private class ScoreStruct
    {
        public string name;
        public int score;
    }

    public enum State { View = 0, Enter = 1 };
}
