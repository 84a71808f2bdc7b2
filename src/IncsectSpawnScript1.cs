using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class IncsectSpawnScript1 : MonoBehaviour
{
    public GameObject[] insects;
    public GameObject[] otherInsects;
    public GameObject[] spawnPoints;

    public List<GameObject> objOnScreen = new List<GameObject>();
    public static Vector3 screenSize;

    GameObject selectedSpawnPoint;
    int randomNumber, insect;

    float insectSpawnTimer = 2.5f;
    private float bugRemoveTimer = 8.5f;
    private float extraIncectTimer = 25f;
    private int currentWave = 1;
    public List<GameObject> objForNextWave = new List<GameObject>();
    private static int bugCounter = 0;
    public GameObject bigAntBug;
    private int number = 0;
    // Use this for initialization
    void Start()
    {
        insectSpawnTimer = 1.2f;
        bugRemoveTimer = 18.5f;
        extraIncectTimer = 25f;
        LevelManager.bugSpeedMultiplier = 1f;
        GameManager.isGameOver = false;
        setSpawnPoints();
    }

    void setSpawnPoints()
    {
        screenSize = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        spawnPoints[0].transform.position = new Vector3(0, screenSize.y + 1, 0);
        spawnPoints[1].transform.position = new Vector3(screenSize.x/1.5f, screenSize.y + 1, 0);
        spawnPoints[2].transform.position = new Vector3(-screenSize.x/1.5f, screenSize.y + 1, 0);
        spawnPoints[3].transform.position = new Vector3(screenSize.x/2.75f, screenSize.y + 1, 0);
        spawnPoints[4].transform.position = new Vector3(-screenSize.x/2.75f, screenSize.y + 1, 0);
        StartCoroutine("InstantiateInsect");
    }


    void Update()
    {
        #if UNITY_ANDROID
        if(Input.GetKeyDown(KeyCode.Escape)){
           string sceneName = LevelManager.GetInstance().getCurrentSceneName(); 
            if(sceneName.Equals("PlayScene")){
                SceneManager.LoadScene("StartScene");
            }
        }
        #endif
    }


    IEnumerator addBigAnt()
    {
        yield return new WaitForSeconds(0.5f);
        StopCoroutine("InstantiateInsect");
        StopCoroutine("spawnExtraBugs");
        StopCoroutine("removeInsectFromScreen");
        GameObject bigBug;
        bigBug = Instantiate(bigAntBug, spawnPoints[Random.Range(0, 3)].transform.position, Quaternion.identity);

        bigBug.transform.parent = selectedSpawnPoint.transform;
        bigBug.AddComponent<InsectType1>();
        objOnScreen.Add(bigBug);
        yield return new WaitForSeconds(8f);
        if (objOnScreen.Count > 0)
        {
            removeOldBugs();
        }
        StartCoroutine("InstantiateInsect");
        StartCoroutine("spawnExtraBugs");
        StartCoroutine("removeInsectFromScreen");
    }

    IEnumerator removeInsectFromScreen()
    {
        yield return new WaitForSeconds(bugRemoveTimer);
        if (objOnScreen.Count > 0)
        {
            removeOldBugs();
        }
        yield return new WaitForSeconds(1f);

       
        if(ScoreScript.getScore() >= 47 * currentWave){

            currentWave++;
            int randomNo = Random.Range(0, 100);
            if (randomNo > 95){
                      StartCoroutine(addBigAnt());
            }
            
                insectSpawnTimer *= Random.Range(0.755f, 0.85f);
                extraIncectTimer -= Random.Range(2.01f, 3.51f);
                LevelManager.bugSpeedMultiplier -= Random.Range(0.05f, 0.10f);
                insectSpawnTimer = Mathf.Max(insectSpawnTimer, 0.25f);
                extraIncectTimer = Mathf.Max(extraIncectTimer, 2.5f);
                LevelManager.bugSpeedMultiplier = Mathf.Max(LevelManager.bugSpeedMultiplier, 0.1f);
           


            Debug.LogError("insectSpawnTimer : "+insectSpawnTimer+" ~ extraIncectTimer : "+extraIncectTimer + " ~ bugSpeedMultiplier : "+ LevelManager.bugSpeedMultiplier);
        }
       
        if (!GameManager.isGameOver)
        {
            StartCoroutine("removeInsectFromScreen");
        }
    }

    void removeOldBugs()
    {
        if (!GameManager.isGameOver)
        {
            foreach (GameObject currentBug in objOnScreen)
            {
                if (!currentBug.GetComponent<Animator>().enabled || currentBug.transform.localPosition.y < -12f || currentBug.transform.position.y < -10f)
                {
                    Destroy(currentBug);
                }
                else
                {
                    objForNextWave.Add(currentBug);
                }
            }
            objOnScreen.Clear();
            objOnScreen.AddRange(objForNextWave);
            objForNextWave.Clear();
        }
        else
        {
            objOnScreen.Clear();
            objForNextWave.Clear();
        }
    }


    IEnumerator InstantiateInsect()
    {
       
        randomNumber = Random.Range(0, spawnPoints.Length);

        insect = number % insects.Length;

        selectedSpawnPoint = spawnPoints[randomNumber];

        GameObject newI;


        newI = Instantiate(insects[insect], selectedSpawnPoint.transform.position, Quaternion.identity);
        newI.transform.parent = selectedSpawnPoint.transform;
        addPathScript(newI);

        number++;
        if(number == 4){

          StartCoroutine("spawnExtraBugs");

        }
       
        yield return new WaitForSeconds(insectSpawnTimer);

        if (!GameManager.isGameOver)
        {
            StartCoroutine("InstantiateInsect");
        }
    }

    IEnumerator spawnExtraBugs()
    {
        insect = Random.Range(0, otherInsects.Length); 

        GameObject newI = Instantiate(otherInsects[0], spawnPoints[Random.Range(0, 3)].transform.position, Quaternion.identity);
        newI.transform.parent = selectedSpawnPoint.transform;
        objOnScreen.Add(newI);

        yield return new WaitForSeconds (extraIncectTimer);

        if (!GameManager.isGameOver)
        {
            StartCoroutine("spawnExtraBugs");
        }
    }

    void addPathScript(GameObject go, int ScriptType = 0)
    {
        go.name = "@Ant-" + bugCounter++;
        objOnScreen.Add(go);
        int rand = Random.Range(0, 10);
        if (rand > 6 || ScriptType != 0)
        { // if type 1 then path2
            go.AddComponent<path2>();
        }
        else if (rand < 1)
        {
            go.AddComponent<path3>();
        }
        else
        {
            go.AddComponent<InsectType1>();
        }
    }

}
