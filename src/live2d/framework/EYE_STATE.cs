/*
 * The blink phases of an eye: initial, open between blinks, closing, closed, and opening.
 */
using UnityEngine;
using live2d;
using live2d.framework;

namespace live2d.framework
{
    enum EYE_STATE
    {
        STATE_FIRST,// 初期状態
        STATE_INTERVAL,// まばたきしていない状態
        STATE_CLOSING,// まぶたが閉じていく途中の状態
        STATE_CLOSED,// まぶたが閉じている状態
        STATE_OPENING// まぶたが開いていく途中の状態
    }
}
