/*
 * Plays a slot-machine roll for a number of up to eight digits. Each slot in numberParents is a
 * vertical strip where digit d rests at originPosY + d * 50, so 450 is digit 9. SetTargetNumber
 * hides all digits, splits the number into eachBitNums and starts a coroutine. The coroutine sets
 * every slot from the first nonzero digit spinning, then stops them on their digits left to right,
 * one every intervalTime seconds.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class NumberController : MonoBehaviour
    {
    private int targetNumber;

    public GameObject[] numberObjs;

    public Transform[] numberParents;


    private float originPosY;

    public GameObject numberPanel;

    public int[] eachBitNums = new int[8];

    public float intervalTime = 0.2f;//每个数字的秒数
    void Awake()
        {
        // Every strip is assumed to share the first strip's resting y.
        originPosY = numberParents[0].transform.localPosition.y;
        }

    void SetInit()
        {
        for (int i = 0; i < numberObjs.Length; i++)
            {

            numberObjs[i].SetActive(false);

            }
        }

    private void OnDisable()
    {
        // Kills the tweens of still-active strips, so no endless spin keeps running on a disabled
        // object.
        for (int i = 0; i < numberParents.Length; i++)
        {
            if (numberParents[i].gameObject.activeSelf)
            {
                numberParents[i].DOKill();
            }
        }
    }


    public void SetTargetNumber(int target)
        {
        SetInit();
        this.targetNumber = target;
        SetAnalysisNumber(targetNumber);

        }

   

    public void SetAlwaysSlideNumber(Transform numberparent)
        {

        // Starts from a random digit 0 to 9 and scrolls up to 9, restarting endlessly on unscaled
        // time until SetSlideNumber kills it.
        int j = Random.Range(0, 10);
        numberparent.transform.localPosition = new Vector3(numberparent.transform.localPosition.x, originPosY + j * 50, numberparent.transform.localPosition.z);

        numberparent.transform.DOLocalMoveY(originPosY + 450f, intervalTime).SetUpdate(true).SetLoops(-1, LoopType.Restart);

        }

    public void SetSlideNumber(Transform numberparent, int bitnumber)
        {
        // Kills the endless spin, runs one full scroll to 9, then resets and slides up to the
        // target digit; example: bitnumber 3 ends at originPosY + 150.
        numberparent.DOKill();
        numberparent.transform.localPosition = new Vector3(numberparent.transform.localPosition.x, originPosY, numberparent.transform.localPosition.z);
        numberparent.transform.DOLocalMoveY(originPosY + 450, intervalTime).SetUpdate(true).OnComplete(()
            =>
            {
                numberparent.transform.localPosition = new Vector3(numberparent.transform.localPosition.x, originPosY, numberparent.transform.localPosition.z);
                numberparent.transform.DOLocalMoveY(originPosY + bitnumber * 50, intervalTime).SetUpdate(true).OnComplete(()
                    =>
                    {
                        if (isFinalState)
                        {
                            isFinalState = false;
                        }
                        numberparent.transform.DOKill();
                    });

            });


        }

    bool isFinalState = false;

    private void SetAnalysisNumber(int target)
        {
        // Pads to one digit a slot; example: 37 becomes 00000037, whose leading zeros stay hidden.
        // More than eight digits throws.
        string number = target.ToString().PadLeft(eachBitNums.Length, '0');
        char[] digits = number.ToCharArray();

        for (int i = 0; i < digits.Length; i++)
            {
            eachBitNums[i] = int.Parse(digits[i].ToString());
            }

        StartCoroutine(SetDelaySlideNumber());

        }

    IEnumerator SetDelaySlideNumber()
        {
        // This turns true at the first nonzero digit; leading zeros stay hidden.
        bool isFirstNonZeroFound = false;

            // If every digit is 0, no slot is activated, so after SetInit nothing is shown.
            for (int i = 0; i < eachBitNums.Length; i++)
            {
                if (!isFirstNonZeroFound)
                {
                    if (eachBitNums[i] != 0)
                    {
                        // At the first nonzero digit, every slot from here to the end appears and
                        // spins; example: 37 gives slots 6 and 7, slot 6 stops on 3, then after
                        // intervalTime slot 7 stops on 7.
                        isFirstNonZeroFound = true;
                        for (int j = i; j < numberObjs.Length; j++)
                        {
                            numberObjs[j].SetActive(true);
                            SetAlwaysSlideNumber(numberParents[j]);
                        }

                        if (i == eachBitNums.Length - 1)
                        {
                            isFinalState = true;
                        }

                        // Pulses the panel to double size and back once, on unscaled time.
                        numberPanel.transform.DOScale(new Vector3(2, 2, 1), 0.1f).SetLoops(2, LoopType.Yoyo).SetUpdate(true);
                        SetSlideNumber(numberParents[i], eachBitNums[i]);
                        // WaitForSeconds counts scaled time, while the strip tweens run on
                        // unscaled time.
                        yield return new WaitForSeconds(intervalTime);
                        continue;


                    }
                    else
                    {
                        continue;
                    }

                }
                else
                {
                    // The last digit sets isFinalState and, after 0.3 seconds, tweens the panel
                    // scale to 1.
                    if (i == eachBitNums.Length - 1)
                    {
                        isFinalState = true;
                        numberPanel.transform.DOScale(new Vector3(1, 1, 1), 0.1f).SetLoops(1, LoopType.Yoyo).SetDelay(0.3f);
                    }
                    SetSlideNumber(numberParents[i], eachBitNums[i]);
                    yield return new WaitForSeconds(intervalTime);
                }



            }
        }


    }
