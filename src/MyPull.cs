using UnityEngine;

//Небольшой пулл телепортов
public class MyPull : MonoBehaviour {

    /// <summary>
    /// Never assigned, so it stays 0 and every object sits under one key.
    /// </summary>
    int hashName;

    HashPull<int> pull = new HashPull<int>();

    Transform thisTransform;

    void Awake() {
        thisTransform = transform;
        for (int i = 0; i < thisTransform.childCount; i++) {
            // Children present at Awake form the initial pool.
            pull.Add(hashName, thisTransform.GetChild(i).gameObject);
        }
    }

    /*Беремся объект*/
    public GameObject Pop() {
        return pull.GetItem(hashName);
    }

    /*Беремся неактивный объект*/
    public GameObject PopNoActive() {
        return pull.GetItemNoActive(hashName);
    }

    /*Возвращаем в пулл*/
    public bool ReturnInPull(GameObject unit) {
        return pull.ReturnInPull(hashName, unit);
    }

    /*Добавляем в пулл*/
    public void AddToPull(GameObject unit) {
        unit.transform.parent = thisTransform;
        pull.Add(hashName, unit);
        pull.GetItemNoActive(hashName); // the new node is in use: mark it taken
    }

}
